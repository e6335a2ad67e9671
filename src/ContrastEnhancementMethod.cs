/*
 * Contrast enhancement choices, numbered implicitly as 0, 1 and 2 in declaration order.
 */
namespace Rendario.Applications.Perseus.La.Interfaces
{
  public enum ContrastEnhancementMethod
  {
    None,
    Fast,
    Slow
  }
}
