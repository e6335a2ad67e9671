/*
 * Identifies advanced camera parameters by name; the explicit values fix each member's integer.
 */
namespace Rendario.Applications.Perseus.La.Interfaces
{
  public enum CameraParameterEnum
  {
    VerticalShiftSpeed = 0,
    VerticalClockVoltageAmplitude = 1
  }
}
