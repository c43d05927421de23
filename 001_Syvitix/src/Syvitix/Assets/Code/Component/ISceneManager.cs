using UnityEngine;
using System.Collections;

namespace Syvitix.Assets.Code.Component
{
    /// <summary>
    /// Менеджер каждой сцены имплеменитрует этот интерфейс
    /// </summary>
    public interface ISceneManager
    {
        /// <summary>
        /// Отображение сцены
        /// </summary>
        void OnShow();
        
        /// <summary>
        /// cкрытие сцены
        /// </summary>
        void OnHide();

        /// <summary>
        /// стартовый метод секуенции инициализации каждой сцены
        /// </summary>
        /// <returns></returns>
        IEnumerator Init();
    }
}
