namespace Syvitix.Assets.Code.Component.GameScene.Bonus
{
    /// <summary>
    /// типы бонусов
    /// </summary>
    public enum BonusType
      {
          /// <summary>
          /// Heart is 0 by default.
          /// </summary>
          Heart,
          Freeze,
          Greedy
      }
}
