/*
 * Scratch MonoBehaviour whose Start logs the results of a few experiments. They cover a Newtonsoft
 * JSON round trip of a class with readonly fields, an array clone, a string reassignment and a
 * UniRx reactive property subscription.
 */
using Newtonsoft.Json;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

class Data
{
    [JsonProperty]
    public readonly string myData;
    public readonly int[] array;

    public Data(string data,int[]array)
    {
        myData = data;
        this.array = array;
    }
}

public class TestJson : MonoBehaviour
{
    ReactiveProperty<float> myValue = new ReactiveProperty<float>();



    // Start is called before the first frame update
    void Start()
    {
        var serialized = JsonConvert.SerializeObject(new Data("mi carrosssss", new[] { 1, 2 }));
        Debug.Log("Serializado -->" + serialized);
        var deserialized = JsonConvert.DeserializeObject<Data>(serialized);
        deserialized.array[1] = 3;
        Debug.Log(string.Format("Deserializado -->{0} --- [{1},{2}]", deserialized.myData, deserialized.array[0], deserialized.array[1]));



        var arrayA = new int[]{1,2,3};
        // Clone returns a new array, so writing 77 into arrayA leaves arrayB[0] at 1.
        var arrayB = (int[])arrayA.Clone();
        arrayA[0] = 77;
        Debug.Log(arrayB[0]);
        Debug.Log(arrayA[0]);


        string palabra = "hola";
        string palabraNueva = palabra;
        // Reassigning palabraNueva only changes that variable, so palabra still logs "hola".
        palabraNueva = "caca";
        Debug.Log(palabra);

        // Subscribirse
        Action<float> myAction = (x) => {
            Debug.Log("-->" + x);
        };
        myValue.Subscribe((x) => {
            // The lambda captures the variable myAction, not its value, so after it is set to
            // null, pushing 6 invokes nothing.
            myAction?.Invoke(x);
        });

        myValue.Value = 4;

        myValue.Value = 5;

        myAction = null;

        myValue.Value = 6;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
