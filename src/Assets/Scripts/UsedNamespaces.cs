// Namespaces that files import but take nothing from: MelroLor.Analytics and MelroLor.InventoryEquip (NetworkClient.cs),
// MelroLor.Api (FarmClient.cs), MelroLor.Rpc.DTO (GridController.cs), MelroLor.Shared.API (ApplicationManager.cs,
// AdventureTouchController.cs), NetworkStructures (UIStackManager.cs).
namespace MelroLor.Analytics
{
}

namespace MelroLor.InventoryEquip
{
}

namespace MelroLor.Api
{
}

namespace MelroLor.Rpc.DTO
{
}

namespace MelroLor.Shared.API
{
}

namespace NetworkStructures
{
}
