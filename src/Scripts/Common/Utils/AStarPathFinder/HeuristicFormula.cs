/*
 * Chooses PathFinder's distance estimate: summed axis steps, straight line, or its square.
 */
namespace MelriZo.Utils.AStarPathFinder
{
    public enum HeuristicFormula
    {
        Manhattan,
        Euclidean,
        EuclideanNoSQR
    }
}
