using UnityEngine;

namespace Syvitix.Assets.Code.Component.SharedUi.ScoreCounter
{
  public interface IScoreCounterComponent
  {
    /// <summary>
    /// рекорд
    /// </summary>
    int HighScore { get; set; }

    /// <summary>
    /// всего очков
    /// </summary>
    int TotalScore { get; set; }

    /// <summary>
    /// текущий счет
    /// </summary>
    int CurrentScore { get; set; }    

    /// <summary>
    /// показать холст
    /// </summary>
    void Show();

    /// <summary>
    /// скрыть холст
    /// </summary>
    void Hide();        


    /// <summary>
    /// сохранить результаты игры
    /// </summary>
    void SaveScore();

    /// <summary>
    /// увелчить кол-во съеденых мух за последний раз игры
    /// </summary>
    void IncEatedFlyCount(int value);

    /// <summary>
    /// показать UI для состояния игры
    /// </summary>
    void ShowGameState();

    /// <summary>
    /// показать UI для основного меню
    /// </summary>
    void ShowMainState();


    /// <summary>
    /// Shows the given fly count.
    /// </summary>
    void ShowFlyCount(int count);

    /// <summary>
    /// сбросить score
    /// </summary>
    void ResetScore();

    
  }
}
