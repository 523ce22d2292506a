/*
 * Drives four UI texts with simulated speed, production rate, motor load and revision readings,
 * recomputed every frame from whole seconds since the midnight captured in Start. The first three
 * readings add three sine terms to a constant, using Period values of 3600, 60 and 5. This gives a
 * slow drift, a ripple about once a minute and a fast jitter. The last reading uses a single slow
 * sine.
 */
using UnityEngine;

public class MachineValuesController02 : MonoBehaviour {

	//Update each frame a value
	//Real Speed [m/min]
	float Constant01 = 4800.000f;
    float Coeff01_01 = 100.000f;
    float Period01_01 = 3600;
	float Offset01_01;
	float Coeff01_02 = 100.000f;
    float Period01_02 = 60;
	float Offset01_02 = 20;
	float Coeff01_03 = 100.000f;
    float Period01_03 = 5;
    float Offset01_03 = 1;
	float Value01;
	public UnityEngine.UI.Text Info01Value;

	//Production Rate [units/min]
	float Constant02 = 102.000f;
    float Period02_01 = 3600;
    /// <summary>
    /// Zero by default, so the production rate has no slow term and stays within 102 ± 4.
    /// </summary>
    float Coeff02_01;
	float Offset02_01;
	float Coeff02_02 = 2.000f;
	float Offset02_02 = 30;
	float Period02_02 = 60;
    float Coeff02_03 = 2.000f;
	float Offset02_03 = 3;
    float Period02_03 = 5;
	float Value02;
	public UnityEngine.UI.Text Info02Value;

	//Motor Load [%]
	float Constant03 = 4.000f;
    float Coeff03_01 = 0.300f;
    float Period03_01 = 3600;
    float Offset03_01;
	float Coeff03_02 = 0.300f;
    float Period03_02 = 60;
    float Offset03_02;
    /// <summary>
    /// Zero by default, so the motor load has no fast term and stays within 4 ± 0.6.
    /// </summary>
    float Coeff03_03;
    float Period03_03 = 5;
    float Offset03_03;
	float Value03;
	public UnityEngine.UI.Text Info03Value;

	//Next Machine Revision [%]
	float Constant04 = 235.000f;
    float Coeff04 = 15.000f;
    float Period04 = 3600;
    float Offset04;
	float Value04;
	public UnityEngine.UI.Text Maintenance01Value;
	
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
		
		// With all three amplitudes at 100, the speed ranges over 4800 ± 300, that is 4500 to
		// 5100.
		Value01 = Constant01
			+ Coeff01_01 * Mathf.Sin((TimeSinceMidnight + Offset01_01)/Period01_01)
			+ Coeff01_02 * Mathf.Sin((TimeSinceMidnight + Offset01_02)/Period01_02)
			+ Coeff01_03 * Mathf.Sin((TimeSinceMidnight + Offset01_03)/Period01_03);
        Info01Value.text = Value01.ToString("F6");
		
		Value02 = Constant02
			+ Coeff02_01 * Mathf.Sin((TimeSinceMidnight + Offset02_01)/Period02_01)
			+ Coeff02_02 * Mathf.Sin((TimeSinceMidnight + Offset02_02)/Period02_02)
			+ Coeff02_03 * Mathf.Sin((TimeSinceMidnight + Offset02_03)/Period02_03);
        Info02Value.text = Value02.ToString();
		
		Value03 = Constant03
			+ Coeff03_01 * Mathf.Sin((TimeSinceMidnight + Offset03_01)/Period03_01)
			+ Coeff03_02 * Mathf.Sin((TimeSinceMidnight + Offset03_02)/Period03_02)
			+ Coeff03_03 * Mathf.Sin((TimeSinceMidnight + Offset03_03)/Period03_03);
        Info03Value.text = Value03.ToString("F2");
		
		Value04 = Constant04 + Coeff04 * Mathf.Sin((TimeSinceMidnight + Offset04)/Period04);
        Maintenance01Value.text = Value04.ToString("F4");
	}
}
