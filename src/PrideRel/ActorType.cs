/*
 * Names the actor kinds; the example's settings file picks ThirdPerson.
 */
namespace PrideRel
{
	public enum ActorType
	{
		FirstPerson,
		ThirdPerson,
		Presenter,
		Scale
	}
}
