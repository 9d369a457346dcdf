// Stand-in for the phone's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have.
// The game's files only name it in their using lines, so the namespace is left empty.
namespace Microsoft.Xna.Framework.GamerServices
{
}
