/*
 * Supplies PCM samples into a caller's buffer, tracks a sender ID, and reports buffered size.
 */
namespace Oculus.Platform
{
  public interface IVoipPCMSource
  {
    int GetPCM(float[] dest, int length);

    void SetSenderID(ulong senderID);

    void Update();

    int PeekSizeElements();
  }
}
