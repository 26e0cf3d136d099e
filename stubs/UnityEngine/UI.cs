// Stand-in for Unity's UI (namespace UnityEngine.UI), not Unity's code: only the members that
// src/Assets and example/ call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private System.Action _calls;

            public void AddListener(System.Action call)
            {
                _calls += call;
            }

            public void Invoke()
            {
                _calls?.Invoke();
            }
        }
    }
}
