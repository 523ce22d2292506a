namespace PrideRel
{
	// FirstPerson must stay 0: InspectorController tests (int)actorType == 0.
	public enum ActorType
	{
		FirstPerson,
		ThirdPerson,
		Presenter,
		Scale
	}
}
