using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(BoxCollider))]
public class DetailText : MonoBehaviour {
	[Tooltip("Hide detail when not hovered")]
	public bool hideByDefault = true;

	[Tooltip("Time in seconds for detail to complete a full fade")]
	public float fadeTime = 0.25f;

	[HideInInspector]
	public bool overTrigger = false;

	[HideInInspector]
	public bool overDetail = false;

    [HideInInspector]
    public bool hideError = false;

	[HideInInspector]
	public AreaStatus status;

	string unknownGB = "?.?gb";
	static Dictionary<string,string> waitingTexts;

    enum State {
		Detail,
		Progress,
		Error,
		Hidden,
        Waiting
	};
	State currentState;

    string originalText;
	Text text;
	Animator animator;
	BoxCollider boxCollider;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
        originalText = text.text;
		var currentColor = text.color;
 		// Starts invisible and Hidden, so the first visible target fades in.
 		currentColor.a = 0.0f;
		text.color = currentColor;
		currentState = State.Hidden;
        boxCollider = GetComponent<BoxCollider>();
		// Placeholder until DownloaderConnector assigns a status. Initializing makes a hover show
		// the detail text.
		status = new AreaStatus();

        // Shared by all instances and filled by the first Start only.
        if (waitingTexts == null) {
            waitingTexts = new Dictionary<string,string>();
            // States we can show:
            // - Wifi required (legitimately waiting for wifi.)
            // - Internet required (legitimately waiting for internet.)
            // - Waiting to retry
            // - Waiting for Download Manager (any other reason.)
            waitingTexts["WAITING_FOR_WIFI"] = "WiFi required";
            waitingTexts["WAITING_FOR_INTERNET"] = "Internet required";
            waitingTexts["WAITING_TO_RETRY"] = "Waiting to retry";
            waitingTexts["OTHER"] = "Waiting for Download Manager";
        }
	}

	public void SetOverTrigger(bool v) {
		overTrigger = v;
	}
	public void SetOverDetail(bool v) {
		overDetail = v;
	}

    /// <summary>
    /// Example: 1.5 * 2^30 bytes gives "1.5gb", and 2^31 gives "2.0", trimmed to "2gb". Zero gives
    /// "?.?gb".
    /// </summary>
    string FormatGB(double b) {
        if (b <= 1) {
            return unknownGB;
        }

        // Show 2 significant digits. One after the decimal.
        double gb = b / Mathf.Pow(2,30);
        string s = gb.ToString("F1");

        // Remove the final '.0' because it looks bad.
        if (s.EndsWith(".0")) {
            s = s.Substring(0,s.Length-2);
        }

        return s + "gb";
    }

    string FormatPercent(float v) {
        // Floors, so 0.999 shows 99% and 100% appears only when complete.
        return Mathf.Floor(v * 100) + "%";
    }

    string FormatDownloading(string progress, string size) {
        return "Downloading: " + progress + " of " + size;
    }

    /// <summary>
    /// Only Progress and Waiting swap text without fading out first, since both describe the same
    /// download.
    /// </summary>
    bool canFastChange(State current, State next) {
        if (current == State.Progress) {
            if (next == State.Waiting) {
                return true;
            } else {
                return false;
            }
        } else if (current == State.Waiting) {
            if (next == State.Progress) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// These states rewrite their text every frame so the percentage and waiting reason stay
    /// current.
    /// </summary>
    bool alwaysDirty(State state) {
        bool result = false;

        result = result || (state == State.Progress);
        result = result || (state == State.Waiting);

        return result;
    }

    // Should we change more now.
    State shouldChangeText(State current, State next) {
        // We decide what we change to.
        if (current != next) {
            // Stop being hidden.
            if (current == State.Hidden) {
                return next;
            } else if (canFastChange(current, next)) {
                return next;
            }
        }

        // Some states are always fast.
        if (alwaysDirty(current)) {
            return current;
        }

        // Hidden here means keep the current text while it fades out.
        return State.Hidden;
    }

	// Update is called once per frame
	void Update () {
	    State target;
        bool overEither = overTrigger || overDetail;

		// We decide what we want to make the current state.
		if (overEither) {
			if (status.state == AreaStatus.State.Waiting) {
				target = State.Waiting;
			} else if (status.state == AreaStatus.State.Error && !hideError) {
				target = State.Error;
			} else if (status.state == AreaStatus.State.Progressing) {
				target = State.Progress;
			} else {
				target = State.Detail;
			}
		} else {
			if (hideByDefault) {
				target = State.Hidden;
			} else {
				target = State.Detail;
			}
		}
		// Once fully transparent, the displayed text counts as hidden, so the next target may
		// replace it at once.
		if (text.color.a <= 0.0) {
			currentState = State.Hidden;
		}

		// Now work out how we're going to move from an alpha to a target.
		float targetAlpha = 0;
		// Switching between two visible states that cannot fast-change leaves the target at zero.
		// The old text fades out, alpha reaching zero resets to Hidden, and the new text then
		// fades in.
		if (target == State.Hidden) {
			targetAlpha = 0;
        } else if (currentState == State.Hidden) {
            targetAlpha = 1;
        } else if (currentState == target) {
            targetAlpha = 1;
        } else if (canFastChange(currentState, target)) {
            targetAlpha = 1;
        }

		// Turn off mouse interactivity when we can't fade in.
		bool interact = true;
		// Collider and text switch off only when the target is hidden and alpha is already zero,
		// so hovering during a fade-out still works.
		if (target == State.Hidden) {
			if (text.color.a <= 0.0) {
				interact = false;
			}
		}

		// Now we change the text we're actually displaying.
        var s = shouldChangeText(currentState, target);
		if (s == State.Hidden) {
			// Do nothing. Not changing the text for hidden.
		} else if (s == State.Progress) {
			// If progress, we want to show way more detail.
			string updatedText = FormatDownloading(FormatPercent(status.progress), FormatGB(status.size));
			if (text.text != updatedText) {
				text.text = updatedText;
			}
			currentState = State.Progress;
		} else if (s == State.Waiting) {
			string updatedText = null;
            bool success = false;
            if (status.explanation != null) {
                success = waitingTexts.TryGetValue(status.explanation, out updatedText);
            }
            if (!success) {
                // Missing or unknown explanations fall back to the generic message.
                success = waitingTexts.TryGetValue("OTHER", out updatedText);                
            }                
			if (updatedText != null && text.text != updatedText) {
				text.text = updatedText;
			}
			currentState = State.Waiting;
		} else if (s == State.Error) {
			text.text = "Error Downloading!";
			currentState = State.Error;
		} else if (s == State.Detail) {
			text.text = originalText;
			currentState = State.Detail;
		}


		if (text.color.a < targetAlpha) {
			var newColor = text.color;
			// A zero or negative fadeTime jumps instantly and avoids dividing by zero.
			if (fadeTime <= 0) {
				newColor.a = 1.0f;
			} else {
				// Example: fadeTime 0.25 and a 0.02s frame raise alpha by 0.08.
				newColor.a = Mathf.Clamp(newColor.a + Time.deltaTime / fadeTime, 0.0f, 1.0f);
			}
			text.color = newColor;
		} else if (text.color.a > targetAlpha) {
			var newColor = text.color;
			if (fadeTime <= 0) {
				newColor.a = 0.0f;
			} else {
				newColor.a = Mathf.Clamp(newColor.a - Time.deltaTime / fadeTime, 0.0f, 1.0f);
			}
			text.color = newColor;
		}
		// Writes only on change.
		if (interact != boxCollider.enabled || interact != text.enabled) {
			boxCollider.enabled = interact;
			text.enabled = interact;
		}
	}
}
