/*
 * Reads GameFacade's source text to find every RegisterMediator or RegisterProxy call made with a
 * new expression. It then checks that the running facade returns an instance of exactly that type
 * under the name callers look up.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GameHall;
using Xunit;

namespace Game.Tests
{
    public class FacadeTests : IClassFixture<Stands>
    {
        /// Every mediator and proxy that GameFacade registers is found again under the NAME its
        /// callers use, so that no notification or lookup misses it.
        [Fact]
        public void EachRegisteredMediatorAndProxyIsFoundByItsName()
        {
            Env.Init();
            string source = File.ReadAllText(Path.Combine(Env.Root, "src/GameHall/GameFacade.cs"));
            Assembly game = typeof(GameFacade).Assembly;
            int count = 0;
            // For example, "RegisterProxy(new AccountProxy(" yields group 1 "Proxy" and group 2
            // "AccountProxy".
            foreach (Match m in Regex.Matches(source, @"Register(Mediator|Proxy)\s*\(\s*new\s+([\w.]+)\s*\("))
            {
                string typeName = m.Groups[2].Value;
                // Tries the name as written, then under GameHall, then under Common; the last
                // lookup throws if the type is still not found.
                Type type = game.GetType(typeName) ?? game.GetType("GameHall." + typeName) ?? game.GetType("Common." + typeName, true);
                FieldInfo own = type.GetField("NAME", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                // Without its own declared NAME, the type is built with no arguments and its
                // MediatorName is used.
                string name = own != null ? (string)own.GetValue(null) : ((PureMVC.Interfaces.IMediator)Activator.CreateInstance(type)).MediatorName;
                object found = m.Groups[1].Value == "Mediator"
                    ? (object)GameFacade.Instance.RetrieveMediator(name)
                    : GameFacade.Instance.RetrieveProxy(name);
                // Requires the exact type, so a different class registered under the same name
                // fails.
                Assert.True(found != null && found.GetType() == type, type.Name + " under " + name);
                count++;
            }
            // The lower bound catches a regex that silently matches too few calls.
            Assert.True(count > 80, "registrations read: " + count);
        }
    }
}
