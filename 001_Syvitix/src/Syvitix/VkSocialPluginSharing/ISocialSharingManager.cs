using Syvitix.Assets.Code.Util.Achievements;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syvitix.VkSocialPluginSharing
{
    /// <summary>
    /// для post достижений и очков
    /// </summary>
    public interface ISocialSharingManager
    {        
        /// <summary>
        /// публиковать очки
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        IEnumerator PostScore(int score);

        /// <summary>
        /// пблуиковать достижения
        /// </summary>
        /// <param name="achievement">наименование ачивки</param>
        /// <returns></returns>
        IEnumerator PostAchievement(Achievment achievement);

        /// <summary>
        /// публиковать достижения не на доске объявления
        /// </summary>
        /// <param name="achievement"></param>
        /// <returns></returns>
        IEnumerator PostNotSendAchievement(Achievment achievement);

        /// <summary>
        /// загрузить данные всех user в игре и их очки
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadUserAllUserCoresProfiles(Action<List<SocialSharingUserScoreProfile>> callBackAction);

        /// <summary>
        /// загрузить иконку для игрока
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        IEnumerator LoadUserAvatarUrl(string userId, Action<string> callBackAction);

        /// <summary>
        /// открыть доску объявлений
        /// </summary>
        void OpenLeaderBoard();

        /// <summary>
        /// открыть просмотр достижений
        /// </summary>
        void OpenAchievments();

        /// <summary>
        /// выйти из аккаунта
        /// </summary>
        void SignOut();

        /// <summary>
        /// инициализация
        /// </summary>
        /// <returns></returns>
        IEnumerator Init();

        /// <summary>
        /// пройдена ли инициализация
        /// </summary>
        bool IsInit { get; }

        /// <summary>
        /// сбрость вс достижения
        /// </summary>
        void ResetAchievements();

        /// <summary>
        /// id текущего пользователя
        /// </summary>
        string AccoundId { get;}
    }
}
