// The host's part for the views, locations and actors lists: gizmo prefabs, markers and the windows' toolbars.
using PrideRel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // What a location and a view show: the location's icon and a marker under the view's zoom.
        static void Markers(LocationProperties location, ViewProperties view)
        {
            location.IconLocationTag = Node("Icon", location.transform);
            Node("Marker", view.spotZoom.transform);
        }

        // The gizmos that the locations and views lists create, built as the world's own.
        static void RegisterGizmos()
        {
            LocationProperties location = Node("LocationGizmo", null, typeof(LocationProperties)).GetComponent<LocationProperties>();
            location.LocationName = Node("Name", location.transform, typeof(TypogenicText)).GetComponent<TypogenicText>();
            ViewProperties view = Node("ViewGizmo", null, typeof(ViewProperties)).GetComponent<ViewProperties>();
            view.spotUpDownRotation = Node("UpDown", view.transform);
            view.spotZoom = Node("Zoom", view.spotUpDownRotation.transform);
            Markers(location, view);
            EngineHost.RegisterPrefab("SpatialUI/Components/LocationGizmo", location.gameObject);
            EngineHost.RegisterPrefab("SpatialUI/Components/ViewGizmo", view.gameObject);
        }

        // The views and locations windows' toolbars: their buttons create and delete with the manager's lists.
        static void ListToolbars(Transform manager)
        {
            ViewsList views = manager.GetComponent<ViewsList>();
            ViewsContentToolbar viewsBar = UI<ViewsContentToolbar>("Toolbar", manager.Find("ContentViews"));
            viewsBar.BtnCreate = ToolbarButton("BtnCreate", viewsBar.transform, views.OnViewCreate);
            viewsBar.BtnDelete = ToolbarButton("BtnDelete", viewsBar.transform, views.OnViewDelete);
            LocationsList locations = manager.GetComponent<LocationsList>();
            LocationContentToolbar locationsBar = UI<LocationContentToolbar>("Toolbar", manager.Find("ContentLocations"));
            locationsBar.BtnCreate = ToolbarButton("BtnCreate", locationsBar.transform, locations.OnLocationCreate);
            locationsBar.BtnDelete = ToolbarButton("BtnDelete", locationsBar.transform, locations.OnLocationDelete);
        }

        static RectTransform ToolbarButton(string name, Transform toolbar, UnityAction action)
        {
            Button button = UI<Button>(name, toolbar);
            button.onClick.AddListener(action);
            return (RectTransform)button.transform;
        }
    }
}
