/*
 * Attribute that takes an author name its constructor neither stores nor uses.
 */
using System;

namespace MelriZo.Utils.AStarPathFinder
{
    internal class AuthorAttribute : Attribute
    {
        public AuthorAttribute(string authorName)
        {
        }
    }
}
