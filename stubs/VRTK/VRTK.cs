// Stand-in for the VRTK toolkit (device SDK stand-in, see README): the project only imports the
// namespace, so it is declared here and holds nothing.
namespace VRTK
{
}
