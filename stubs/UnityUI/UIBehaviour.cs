// Stand-in for Unity UI's UnityEngine.EventSystems.UIBehaviour (Unity UI is not here): the base of the UI components, a MonoBehaviour.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
