using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class NotificationTests
    {
        static readonly List<string> ran = new List<string>();

        class First : SimpleCommand
        {
            public override void Execute(INotification n) { ran.Add("first:" + n.Body); }
        }

        class Second : SimpleCommand
        {
            public override void Execute(INotification n) { ran.Add("second:" + n.Body); }
        }

        class Both : MacroCommand
        {
            protected override void InitializeMacroCommand()
            {
                AddSubCommand(typeof(First));
                AddSubCommand(typeof(Second));
            }
        }

        [Fact]
        public void MacroCommandRunsItsSubCommandsInOrder()
        {
            ran.Clear();
            Facade.Instance.RegisterCommand("test both", typeof(Both));
            Facade.Instance.SendNotification("test both", 7);
            Assert.Equal(new[] { "first:7", "second:7" }, ran);
        }
    }
}
