// Stand-in for the Unity engine: UnityEngine.EventSystems handler interfaces, event data and UIBehaviour.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public PointerEventData(Vector2 position) => this.position = position;
	}

	// Base of the UI components; IsActive is active-and-enabled.
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}
