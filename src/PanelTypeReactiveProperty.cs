/*
 * A serializable UniRx reactive property that holds a PanelType, created empty or with an initial
 * value.
 */
using System;
using UniRx;
using PrideRel;

[Serializable]
public class PanelTypeReactiveProperty : ReactiveProperty<PanelType>
{
	public PanelTypeReactiveProperty ()
	{
	}

	public PanelTypeReactiveProperty (PanelType initialValue) : base(initialValue)
	{
	}
}
