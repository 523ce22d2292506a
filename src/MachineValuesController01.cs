/*
 * Drives five UI texts with simulated machine readings. Each frame, every reading is recomputed as
 * a constant plus one sine of the whole seconds since the midnight captured in Start. Each reading
 * has its own constant, amplitude, offset, period and number format.
 */
using UnityEngine;

public class MachineValuesController01 : MonoBehaviour {

	//Update each frame a value
	float Constant01 = 4.000f;
    float Coeff01 = 2.000f;
    float Period01 = 3600;
    float Offset01 = 1000;
	float Value01;
	public UnityEngine.UI.Text Info01Value;

	float Constant02 = 300.000f;
    float Coeff02 = 40.000f;
    float Period02 = 3600;
    float Offset02 = 3000;
	float Value02;
	public UnityEngine.UI.Text Info02Value;

	float Constant03 = 80.000f;
    float Coeff03 = 3.000f;
    float Period03 = 3600;
    float Offset03 = 2000;
	float Value03;
	public UnityEngine.UI.Text Maintenance01Value;

	float Constant04 = 2.000f;
    /// <summary>
    /// Left at zero, so Value04 stays at 2 and shows as 2.0000.
    /// </summary>
    float Coeff04;
    float Period04 = 3600;
    float Offset04;
	float Value04;
	public UnityEngine.UI.Text Maintenance02Value;

	float Constant05 = 8.000f;
    float Coeff05 = 1.000f;
    float Period05 = 3600;
    float Offset05 = 1000;
	float Value05;
	public UnityEngine.UI.Text Maintenance03Value;
	
	long TimeMidnight;
	float TimeSinceMidnight;
	
	// Use this for initialization
	void Start () 
	{
		TimeMidnight = System.DateTime.Today.Ticks;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Integer tick division, so time advances in whole seconds.
		TimeSinceMidnight = (System.DateTime.Now.Ticks - TimeMidnight)/System.TimeSpan.TicksPerSecond;
		
		// Sin receives seconds divided by Period, so one cycle lasts 2π times 3600, about 22619
		// seconds; Value01 moves between 2 and 6.
		Value01 = Constant01 + Coeff01 * Mathf.Sin((TimeSinceMidnight + Offset01)/Period01);
        Info01Value.text = Value01.ToString("F6");
		
		Value02 = Constant02 + Coeff02 * Mathf.Sin((TimeSinceMidnight + Offset02)/Period02);
        // No format string is given, so this shows the float's default text rather than a fixed
        // number of decimals.
        Info02Value.text = Value02.ToString();
		
		Value03 = Constant03 + Coeff03 * Mathf.Sin((TimeSinceMidnight + Offset03)/Period03);
        Maintenance01Value.text = Value03.ToString("F4");
		
		Value04 = Constant04 + Coeff04 * Mathf.Sin((TimeSinceMidnight + Offset04)/Period04);
        Maintenance02Value.text = Value04.ToString("F4");

		Value05 = Constant05 + Coeff05 * Mathf.Sin((TimeSinceMidnight + Offset05)/Period05);
        Maintenance03Value.text = Value05.ToString("F4");
	}
}
