using System;
using System.Collections.Generic;

namespace H.Common
{
    /// <summary>
    /// Developer panel: one button per label; a repeated label keeps one button with the latest action.
    /// </summary>
    public class DevelopmentModule
    {
        readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

        public IReadOnlyDictionary<string, Action> Buttons => buttons;

        public void AddDevelopmentButton(string label, Action action)
        {
            buttons[label] = action;
        }

        // Runs the button's action; false when there is no such button.
        public bool Press(string label)
        {
            Action action;
            if (!buttons.TryGetValue(label, out action)) return false;
            action?.Invoke();
            return true;
        }
    }
}
