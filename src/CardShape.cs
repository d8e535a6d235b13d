/*
 * Holds one seat's card values and a card-shape value that defaults to -1.
 */
using UnityEngine;

public class CardShape
{
    public int seat;
    public int[] cardValues;
    public int cardShapeValues = -1;
}
