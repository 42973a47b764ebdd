namespace EcoFarm.Field
{
  /// <summary>
  /// Mask layer of a field object; the catalogue's fieldData layer attribute holds these numbers
  /// (0 ordinary objects, 1 ground pieces, 2 objects kept off the mask, 3 bought land).
  /// </summary>
  public enum GameFieldLayer
  {
    Default = 0,
    Ground = 1,
    Field = 2,
    Legal = 3
  }
}
