/*
 * Drives three UI texts from whole seconds since the midnight captured in Start: a countdown that
 * restarts every Period01 seconds, and two readings that follow a slow sine around a constant.
 */
using UnityEngine;

public class MachineValuesController03 : MonoBehaviour {  //Update each frame a value
	//Time until maintenance
	float Constant01 = 30.000f;
    float Period01 = 1800;
    
	float Value01;
	public UnityEngine.UI.Text Info01Value;

	//Electrical Stiffness
	float Constant02 = 120.000f;
    float Coeff02 = 10.000f;
    float Period02 = 3600;
    float Offset02;
	float Value02;
	public UnityEngine.UI.Text Maintenance01Value;

	//Mechanical Stiffness
	float Constant03 = 4.000f;
    float Coeff03 = 1.000f;
    float Period03 = 3600;
    float Offset03;
	float Value03;
	public UnityEngine.UI.Text Maintenance02Value;
	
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
		TimeSinceMidnight = (System.DateTime.Now.Ticks - TimeMidnight)/System.TimeSpan.TicksPerSecond;
		
		// Subtracting the integer part leaves the fraction of the current 1800-second cycle, so
		// the value falls from 30 toward 0 and then jumps back; at 900 seconds it is 30 - 30 × 0.5
		// = 15.
		Value01 = Constant01 - Constant01 * (TimeSinceMidnight/Period01 - (int)(TimeSinceMidnight/Period01));
        Info01Value.text = Value01.ToString("F0");
		
		Value02 = Constant02 + Coeff02 * Mathf.Sin((TimeSinceMidnight + Offset02)/Period02);
        Maintenance01Value.text = Value02.ToString();
		
		Value03 = Constant03 + Coeff03 * Mathf.Sin((TimeSinceMidnight + Offset03)/Period03);
        // The sine term moves this reading between 3 and 5.
        Maintenance02Value.text = Value03.ToString("F2");
	}
}
