// Stand-in for the Dialog namespace of a dialog package that TeamSpeakClientNucleus imports
// without using a member of it.
namespace Dialog
{
    public static class DialogNamespace
    {
    }
}
