// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && gameObject != null) mb.Sync();
            }
        }

        internal void SetEnabledRaw(bool value) => enabledField = value;

        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }
}
