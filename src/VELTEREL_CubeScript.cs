/*
 * Bobs a cube up and down. Every frame it reapplies its private colour, name and visibility fields
 * to the renderer, the GameObject name and a UI label, so any runtime change to those fields shows
 * at once. Start also fills a dictionary of sample lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class VELTEREL_CubeScript : MonoBehaviour {

    private Vector3 cubePos;
    private Color cubeColor = Color.red;
    private string cubeName = "Cube";
    private bool isVisible = true;
    public Text NameText;
    float speed = 2f;

    //dictionary of <string,list>
    private Dictionary<string, List<object>> genericDictionary = new Dictionary<string, List<object>>();
    void Start () {
        gameObject.GetComponent<Renderer>().material.color = cubeColor;
        cubePos = transform.position;
        PopulateDictionary();
    }
	

	// Update is called once per frame
	void Update () {

        // The offset is sin(Time.time)*deltaTime*speed added to the current y. For example, at
        // Time.time π/2 with deltaTime 0.02 and speed 2, y rises 0.04. x and z come from cubePos,
        // not the transform.
        cubePos = new Vector3(cubePos.x, transform.position.y + Mathf.Sin(Time.time) * Time.deltaTime * speed, cubePos.z);
        gameObject.transform.position = cubePos;
        gameObject.GetComponent<Renderer>().material.color = cubeColor;
        // Re-read so that next frame's x and z start from the position actually applied.
        cubePos = transform.position;
        gameObject.name = cubeName;
        NameText.text = cubeName;
        gameObject.GetComponent<Renderer>().enabled = isVisible;
	}

    /// <summary>
    /// Runs once from Start. Calling it again would throw ArgumentException, because Add rejects
    /// keys that already exist.
    /// </summary>
    private void PopulateDictionary()
    {
        genericDictionary.Add("Colors", new List<object>());
        genericDictionary.Add("Names", new List<object>());
        genericDictionary.Add("Floats", new List<object>());

        genericDictionary["Colors"].Add(Color.red);
        genericDictionary["Colors"].Add(Color.blue);
        genericDictionary["Colors"].Add(Color.green);
        genericDictionary["Colors"].Add(Color.yellow);

        genericDictionary["Names"].Add("Companion Cube");
        genericDictionary["Names"].Add("Black Mesa");
        genericDictionary["Names"].Add("Cake");

        genericDictionary["Floats"].Add(24.50f);
        genericDictionary["Floats"].Add(12.88f);
        genericDictionary["Floats"].Add(355.00f);
        genericDictionary["Floats"].Add(7688.0f);
    }
}
