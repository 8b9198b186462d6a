using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils
{
    // This script displays FPS(Frames Per Second) on Screen.
    // It can be used to determine the performance of the game.
    public class VRFPSCounter : MonoBehaviour
    {
        private float m_DeltaTime;
        private Text m_Text;

        // Coefficient used for smoothing.
        private const float k_SmoothingCoef = 0.1f;


        private void Start()
        {
            m_Text = GetComponent<Text>();
        }


        private void Update()
        {
            // Exponential moving average: each frame moves 10% toward the latest frame time, so
            // 0.0167s then one 0.1s frame gives 0.025s.
            m_DeltaTime +=
                (Time.deltaTime - m_DeltaTime) * k_SmoothingCoef;

            // Starts at zero, so the first frames read far too high until the average settles.
            float fps = 1.0f / m_DeltaTime;
            m_Text.text = Mathf.FloorToInt (fps) + " fps";

            // Show/Hide FPS text on 'F' key down press.
            if(Input.GetKeyDown (KeyCode.F))
            {
                m_Text.enabled = !m_Text.enabled;
            }
        }
    }
}
