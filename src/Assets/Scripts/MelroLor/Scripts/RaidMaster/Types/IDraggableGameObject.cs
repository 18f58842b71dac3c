/*
 * Drag contract in screen coordinates: a start, each move with its previous and current positions,
 * and completion with a mean touch direction.
 */
using UnityEngine;

namespace MelroLor
{
    public interface IDraggableGameObject
    {
        void DragStarted();
        void Drag(Vector2 previousScreenPos, Vector2 currentScreenPos);
        void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection);
        bool RespondsForDragging();
        bool CanBeSelected();
    }
}
