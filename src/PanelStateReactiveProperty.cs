/*
 * A serializable UniRx reactive property that holds a PanelState, created empty or with an initial
 * value.
 */
using System;
using UniRx;
using PrideRel;

[Serializable]
public class PanelStateReactiveProperty : ReactiveProperty<PanelState>
{
	public PanelStateReactiveProperty ()
	{
	}

	public PanelStateReactiveProperty (PanelState initialValue) : base(initialValue)
	{
	}
}
