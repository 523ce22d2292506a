// The project's constants namespace, imported by ActionView360 and PanelVRController.
namespace ViConstants
{
}
