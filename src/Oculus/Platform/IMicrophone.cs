/*
 * Microphone contract: Start and Stop capture, and Update returns samples as a float array.
 */
namespace Oculus.Platform
{
  public interface IMicrophone
  {
    void Start();

    void Stop();

    float[] Update();
  }
}
