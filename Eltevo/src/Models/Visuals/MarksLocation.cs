/*
 * A two-value enum that places marks either up or down.
 */
namespace Eltevo.Models.Visuals {
  public enum MarksLocation {
    Up,
    Down
  }
}
