// The namespace that Player, PlayerCollision and PlayerCloakLife name in their using lines. None of
// the game's types lives in it any more (the missions are ObjectiveController and Objective, in the
// global namespace); it is declared so that those using lines stay valid.
namespace ObjectivesForGames
{
}
