// Player.cs opens the Persist namespace with a using directive but uses nothing from it; the
// namespace is declared here so that directive resolves.
namespace Persist
{
}
