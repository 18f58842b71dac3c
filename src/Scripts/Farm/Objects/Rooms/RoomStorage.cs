/*
 * Binds a storage room to a RoomStorageState that CreateStateOfObject builds from the farm
 * client's context and StateOfObject returns typed.
 */
using MelroLor;

public class RoomStorage : RoomObjectBase
{
    public new RoomStorageState StateOfObject
    {
        get
        {
            return base.StateOfObject as RoomStorageState;
        }
        protected set
        {
            stateOfObject = value;
        }
    }

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomStorageState(id, FarmClient.Instance.Context);
    }
}
