/*
 * Gives each JSON node kind a fixed integer tag from 1 to 7, with warnings 219 and 168 disabled.
 */
#pragma warning disable 219, 168
using UnityEngine;
using System;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array         = 1,
        Class         = 2,
        Value         = 3,
        IntValue      = 4,
        DoubleValue   = 5,
        BoolValue     = 6,
        FloatValue    = 7,
    }
}
