/*
 * A PureMVC proxy that stores end-of-round results: the settlement state, the winning seats, the
 * Fens array, the JuBaoPenCardCount value and a list of per-seat CardShape entries. Other code
 * sets and reads all of them.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    public class JinHuaBarSettlementOfAccountsProxy : Proxy
    {
        public enum SettlementState
        {
            NoSystem, System, SystemAndPing
        }
       
        public new const string NAME = "JinHuaBarSettlementOfAccountsProxy";
        private SettlementState endState;
        private List<CardShape> cardShapes = new List<CardShape>();
        private int[] winSeats;
        private int[] fens;
        private int juBaoPenCardCount;

        public JinHuaBarSettlementOfAccountsProxy()
            : base(NAME)
        {
        }

        public SettlementState EndState
        {
            get { return endState; }
            set { endState = value; }
        }
        public int JuBaoPenCardCount
        {
            get { return juBaoPenCardCount; }
            set { juBaoPenCardCount = value; }
        }
        public int[] Fens
        {
            get { return fens; }
            set { fens = value; }
        }
        public int[] WinSeats
        {
            get { return winSeats; }
            set { winSeats = value; }
        }
        /// <summary>
        /// Appends without checking for an existing seat, so entries for one seat build up until
        /// ClearCardShape is called.
        /// </summary>
        public void AddCardShape(CardShape cardShape)
        {
            cardShapes.Add(cardShape);
        }
        public void ClearCardShape()
        {
            cardShapes.Clear();
        }
        /// <summary>
        /// Returns the proxy's own list rather than a copy, so changes the caller makes show up
        /// here.
        /// </summary>
        public List<CardShape> GetCardShapes
        {
            get { return cardShapes; }
        }
    }
}
