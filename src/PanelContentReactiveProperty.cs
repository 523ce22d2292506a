/*
 * A serializable UniRx reactive property that holds a PanelContent, created empty or with an
 * initial value.
 */
using System;
using UniRx;
using PrideRel;

[Serializable]
public class PanelContentReactiveProperty : ReactiveProperty<PanelContent>
{
	public PanelContentReactiveProperty ()
	{
	}

	public PanelContentReactiveProperty (PanelContent initialValue) : base(initialValue)
	{
	}
}
