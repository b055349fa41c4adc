// Stand-in for Com.LuisPedroFonseca.ProCamera2D.BasePC2D: the base of ProCamera2D's extensions, which sit on
// the camera's object beside the ProCamera2D component.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public abstract class BasePC2D : MonoBehaviour
    {
        ProCamera2D proCamera2D;

        public ProCamera2D ProCamera2D
        {
            get => proCamera2D != null ? proCamera2D : proCamera2D = GetComponent<ProCamera2D>() ?? FindObjectOfType<ProCamera2D>();
            set => proCamera2D = value;
        }
    }
}
