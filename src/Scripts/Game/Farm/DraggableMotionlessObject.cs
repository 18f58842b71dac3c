/// <summary>
/// Marks an object as selectable while it still never responds to dragging.
/// </summary>
public class DraggableMotionlessObject : InteractiveObject 
{
    public override bool RespondsForDragging()
    {
        return false;
    }

    public override bool CanBeSelected()
    {
        return true;
    }
}
