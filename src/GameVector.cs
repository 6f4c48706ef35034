/*
 * A mutable two-float vector with Unity conversion, and arithmetic operators that write into their
 * left operand.
 */
using System;
using UnityEngine;

public class GameVector
{

    /* Members */
    public float fX, fY;
    private static Vector2 v2Convert;



    /* Methods */
    public GameVector()
    {
        fX = fY = 0f;
    }
    public GameVector(float fXY)
    {
        fX = fY = fXY;
    }
    public GameVector(float fX, float fY)
    {
        this.fX = fX;
        this.fY = fY;
    }
    public Vector2 ToVector2()
    {
        // Fills a shared static buffer, but Vector2 is a struct, so the caller gets its own copy.
        v2Convert.x = fX;
        v2Convert.y = fY;
        return v2Convert;
    }
    public static float Distance(ref GameVector v1, ref GameVector v2)
    {
        return (float)Math.Sqrt(Math.Pow(v1.fX - v2.fX, 2) + Math.Pow(v1.fY - v2.fY, 2));
    }

    public static GameVector operator +(GameVector v21, GameVector v22)
    {
        // Adds into v21 itself and returns it, so a + b changes a.
        v21.fX += v22.fX;
        v21.fY += v22.fY;
        return v21;
    }
    public static GameVector operator -(GameVector v21, GameVector v22)
    {
        v21.fX -= v22.fX;
        v21.fY -= v22.fY;
        return v21;
    }
    public static bool operator ==(GameVector v21, GameVector v22)
    {
        // Equality compares after rounding to two decimals: 1.004 and 0.996 both round to 1.00.
        if (Math.Round(v21.fX, 2) == Math.Round(v22.fX, 2) && Math.Round(v21.fY, 2) == Math.Round(v22.fY, 2))
        {
            return true;
        }
        return false;
    }
    public static bool operator !=(GameVector v21, GameVector v22)
    {
        return (v21 == v22) ? false : true;
    }
    public static GameVector operator *(GameVector v21, int i)
    {
        v21.fX *= i;
        v21.fY *= i;
        return v21;
    }
}
