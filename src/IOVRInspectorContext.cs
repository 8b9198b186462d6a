/*
 * Implementers activate, build UI for and name sub-contexts chosen by an integer ID, given an
 * OVRInspector.
 */
using UnityEngine;
public interface IOVRInspectorContext
{
	void SetContextActive(OVRInspector inspector, int subContextID, bool active);
	void BuildUI(OVRInspector inspector, int subContextID);

	string GetName(int subContextID);
}
