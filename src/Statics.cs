/*
 * Shared holder for the player tag and default layer name strings, built once when the type
 * initialises.
 */
using UnityEngine;

public class Statics
{
    private static Statics _instance= new Statics();
    public static Statics Instance{get{return _instance;}}

    public string player = "Player";
    public string defualtLayer = "Default";

}
