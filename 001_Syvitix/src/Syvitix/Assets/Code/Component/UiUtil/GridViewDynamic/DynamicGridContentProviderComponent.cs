using UnityEngine;

namespace Syvitix.Assets.Code.Component.UiUtil.GridViewDynamic
{
    /// <summary>
    /// Supplies the elements of a dynamic grid: a filled element or an empty one for each index.
    /// </summary>
    public abstract class DynamicGridContentProviderComponent : MonoBehaviour
    {
        public abstract GameObject GetElementToGrid(int elementNumber);
        public abstract GameObject GetEmptyElementToGrid(int elementNumber);
        public abstract int GetElementsCount();
    }
}
