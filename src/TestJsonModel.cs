/*
 * Data shape shared by the JSON tests: three scalars plus an int-keyed dictionary of nested int
 * and string arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestJsonModel
{
    public int value1;
    public string value2;
    public float value3;

    public class TestJsonModelInternal
    {
        public int[] otherValue1;
        public string[] otherValue2;
    }

    public Dictionary<int, TestJsonModelInternal> internalDictionary;

}
