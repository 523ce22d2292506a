/// <summary>
/// The shared pointer's states, as SelectorStateMachine sends them by RPC (cast to int).
/// </summary>
public enum SelectorState
{
	Idle,
	OverUI,
	OverDesignHandle,
	OverDesignObject,
	OverDragObject,
	FreeMove,
	Kick
}
