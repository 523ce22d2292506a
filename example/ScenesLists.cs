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

        // The views and locations windows' toolbars, a row at the top of their content over the list's grid: their buttons,
        // side by side at the row's right end, create and delete with the manager's lists.
        static void ListToolbars(Transform manager)
        {
            ViewsList views = manager.GetComponent<ViewsList>();
            ViewsContentToolbar viewsBar = ContentToolbar<ViewsContentToolbar>("Toolbar", manager.Find("ContentViews"), views.grid.transform);
            viewsBar.BtnCreate = ToolbarButton("BtnCreate", viewsBar.transform, views.OnViewCreate);
            viewsBar.BtnDelete = ToolbarButton("BtnDelete", viewsBar.transform, views.OnViewDelete);
            LocationsList locations = manager.GetComponent<LocationsList>();
            LocationContentToolbar locationsBar = ContentToolbar<LocationContentToolbar>("Toolbar", manager.Find("ContentLocations"), locations.grid.transform);
            locationsBar.BtnCreate = ToolbarButton("BtnCreate", locationsBar.transform, locations.OnLocationCreate);
            locationsBar.BtnDelete = ToolbarButton("BtnDelete", locationsBar.transform, locations.OnLocationDelete);
        }

        // A content's toolbar, a row at its top that the line height sizes, and the rest below it.
        static T ContentToolbar<T>(string name, Transform content, Transform rest) where T : Component
        {
            ContentController controller = content.gameObject.AddComponent<ContentController>();
            T toolbar = UI<T>(name, content);
            controller.ToolbarRect = TopRow(toolbar.transform);
            controller.ContentRect = Stretch(rest);
            return toolbar;
        }

        static RectTransform ToolbarButton(string name, Transform toolbar, UnityAction action)
        {
            Button button = UI<Button>(name, toolbar);
            button.gameObject.AddComponent<Image>();
            button.onClick.AddListener(action);
            return AnchorAt(button.transform, new Vector2(1, 1));
        }
    }
}
