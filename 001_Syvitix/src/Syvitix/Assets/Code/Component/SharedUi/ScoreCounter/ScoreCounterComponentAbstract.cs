using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.SharedUi.ScoreCounter
{
    /// <summary>
    /// Обучает логику класса со счетчиком очков
    /// </summary>
    public abstract class ScoreCounterComponentAbstract : MonoBehaviour, IScoreCounterComponent
    {
        /// <summary>
        /// Убритает функциональность Save и Load иначе ресет повисает
        /// </summary>
        protected bool IsRelod = false;

        /// <summary>
        /// Последное значение для анимации
        /// </summary>
        protected int LastCurrentScoreValue;


        /// <summary>
        /// Последное значение для анимации
        /// </summary>
        protected int LastAllScoreValue;

        #region fileds
        private int _currentScore;
        private int _highScore;
        private int _totalScore;

        /// <summary>
        /// Показать что нужно,когда был сделан хит
        /// </summary>
        /// <param name="value"></param>
        public abstract void IncEatedFlyCount(int value);

        /// <summary>
        /// Показать скор счетчик
        /// </summary>
        public abstract void Show();

        /// <summary>
        /// Спрятать строку очков
        /// </summary>
        public abstract void Hide();

        /// <summary>
        /// Показать анимацию для состояния в игре
        /// </summary>
        public abstract void ShowGameState();

        /// <summary>
        /// Показать анимацию для состояния в главном меню
        /// </summary>
        public abstract void ShowMainState();


        /// <summary>
        /// Показать количество пойманых мух
        /// </summary>
        /// <param name="count"></param>
        public abstract void ShowFlyCount(int count);

        /// <summary>
        /// Метод вызывется при изменении счета,ну чтобы ему сказать что чо поделать, наследник преопределяет
        /// </summary>
        /// <param name="value">Значение скора</param>
        protected abstract void CurrentScoreChange(int value);

        /// <summary>
        /// Изменить текст очки на не NULL значение
        /// </summary>
        /// <param name="value"></param>
        protected abstract void UpdateCurrentScoreText(int value);

        /// <summary>
        /// Изменить текст общего счеты при необходимости обнови тесктовое поле
        /// </summary>
        /// <param name="value">Значение скора ПРОПИССЫВАТЬ ЧЕРЕЗ ИМЯ _TotalScore !!!</param>
        protected abstract void UpdateTotalScoreText(int value);

        /// <summary>
        /// Изменить текст максимального счета при необходимости обнови тесктовое поле
        /// </summary>
        /// <param name="value">Значение скора</param>
        protected abstract void UpdateHighScoreText(int value);

        private int _allScore;
        #endregion

        /// <summary>
        /// Every score field holds its value minus this offset, and the public properties add it
        /// back, so the number kept in memory never equals the shown score. Example: a score of 40
        /// is stored as 23.
        /// </summary>
        private int _obscureValue = 17;
        #region Propertyes

        /// <summary>
        /// Load runs the setters, so the high, total and current score texts refresh at once. The
        /// current score always starts at 0 and is never loaded.
        /// </summary>
        protected void LoadScore()
        {
            HighScore = Preferences.HighScore;
            TotalScore = Preferences.TotalScore;
            AllScore = Preferences.AllScore;
            // This is the baseline for the all-score animation, so a fresh load does not animate
            // from the old value.
            LastAllScoreValue = AllScore;
            CurrentScore = 0;
        }

        /// <summary>
        /// HighScore, TotalScore and AllScore are persisted. CurrentScore is not.
        /// </summary>
        public void SaveScore()
        {
            Preferences.HighScore = HighScore;
            Preferences.TotalScore = TotalScore;
            Preferences.AllScore = AllScore;
            Preferences.Save();
        }

        public int HighScore
        {
            // This adds the offset back. The backing field is never read directly outside these
            // properties.
            get { return _highScore + _obscureValue; }
            set
            {
                // The text is updated with the real value, not with the stored offset value.
                _highScore = value - _obscureValue;
                UpdateHighScoreText(value);
            }
        }

        public int AllScore
        {
            get { return _allScore + _obscureValue; }
            set { _allScore = value - _obscureValue; }
        }


        public int TotalScore
        {
            get { return _totalScore + _obscureValue; }
            set
            {
                _totalScore = value - _obscureValue;
                UpdateTotalScoreText(value);
            }
        }


        public int CurrentScore
        {
            get
            {

                return _currentScore + _obscureValue;
            }
            // CurrentScoreChange runs before the text update, so a subclass sees the new value
            // before it is displayed.
            set
            {
                _currentScore = value - _obscureValue;
                CurrentScoreChange(value);
                UpdateCurrentScoreText(value);
            }
        }
        #endregion

        /// <summary>
        /// IsRelod stays true for the whole save and reload, so overrides that check it can skip
        /// their own save or load work. It is cleared only if neither call throws.
        /// </summary>
        public void ResetScore()
        {
            IsRelod = true;
            SaveScore();
            LoadScore();
            IsRelod = false;
        }
    }
}
