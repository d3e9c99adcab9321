/*
 * Registers an inventory item definition asset type under the Steamworks examples create menu.
 */
using UnityEngine;

namespace HeathenEngineering.SteamApi.PlayerServices.Demo
{
    [CreateAssetMenu(menuName = "Steamworks/Examples/Inventory Item Definition")]
    public class ExampleInventoryItemDefinition : InventoryItemDefinition
    {
    }
}
