/*
 * Sets keyboardType to the enum value -1 before the base InputField Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInputField : InputField 
{
	protected override void Start()
	{
		keyboardType = (TouchScreenKeyboardType)(-1);

		base.Start();
	}
}
