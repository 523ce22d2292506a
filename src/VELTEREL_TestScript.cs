/*
 * Exposes public fields of many kinds: primitives, Unity structs, an enum, arrays, lists, nested
 * lists and dictionaries. Start fills the collections and testGo with sample data.
 */
using System.Collections.Generic;
using UnityEngine;
public class VELTEREL_TestScript : MonoBehaviour
{
    public byte testByte;
    public sbyte testSByte;
    public int testInt;
    public float testFloat;
    public double testDouble;
    public char testChar;
    public string testString;
    public Vector3 testv3;
    public Vector2 testv2;
    public Color testColor;
    public GameObject testGo;
    public VELTEREL_ET_Message.MessageType msgType;
    public bool testBool;
    public int[] testIntArr = new int[5];
    public List<int> testList = new List<int>();
    public List<GameObject> testGOList = new List<GameObject>();
    public List<List<string>> nestedStrList = new List<List<string>>();
    public Dictionary<string, GameObject> testDict = new Dictionary<string, GameObject>();
    public Dictionary<string, List<string>> testNestedDict = new Dictionary<string, List<string>>();
    public List<Color> colorList = new List<Color>();
    public List<VELTEREL_ET_Message.MessageType> msgTypes = new List<VELTEREL_ET_Message.MessageType>();
    public Color[] colorsArr = new Color[5];


    // Use this for initialization
    void Start () {
        
        for (int i = 0; i < 3; i++)
        {
            nestedStrList.Add(new List<string>());
            for (int j = 0; j < 4; j++)
            {
                // The digits are joined as text, so i=1 and j=2 give "12". The result is three
                // lists of four entries, from "00" to "23".
                nestedStrList[i].Add((i + string.Empty + j));
            }
        }

        for (int i = 0; i < 5; i++)
        {
            // Five keys, Key0 to Key4, all map to this same GameObject.
            testDict.Add(("Key"+ i), gameObject);
        }

        // Create something like below:
        //      {"Val0", {"Planes0","Cars0","Bikes0"}
        //      {"Val1", {"Planes1","Cars1","Bikes1"}
        //      {"Val2", {"Planes2","Cars2","Bikes2"}
        for (int i = 0; i < 4; i++)
        {
            // The loop runs four times, giving keys Val0 to Val3, each with three strings.
            testNestedDict.Add(("Val" + i), new List<string>());
            testNestedDict["Val" + i].Add("Planes" + i);
            testNestedDict["Val" + i].Add("Cars" + i);
            testNestedDict["Val" + i].Add("Bikes" + i);

        }

        // Set last, so testGo refers to the GameObject this script is on.
        testGo = gameObject;
        }

}
