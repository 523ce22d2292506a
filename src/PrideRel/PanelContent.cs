namespace PrideRel
{
	// The names matter: PresenterFlatMode finds each content as "Content/Content" + value.
	public enum PanelContent
	{
		Custom,
		ObjectLibrary,
		SceneGraph,
		Inspector,
		SpreadSheet,
		Views,
		Locations,
		MediaViewer,
		MediaViewer360,
		Actors,
		Options,
		VoIP
	}
}
