// Stands in for Unity's UI ToggleGroup (UnityEngine.UI): of its registered toggles one is on (the
// first, when none is on at Start).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> toggles = new List<Toggle>();

		protected virtual void Start()
		{
			if (!AnyTogglesOn() && toggles.Count != 0)
				toggles[0].isOn = true;
		}

		internal void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
				toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle)
					t.isOn = false;
		}

		public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
	}
}
