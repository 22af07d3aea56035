using UnityEngine;

namespace UnityToolbag
{
	public class SortingLayerAttribute : PropertyAttribute { }
	
	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour
	{
#if UNITY_EDITOR
		#pragma warning disable 414     // stop warning from peeving about _sortingLayer
		[SortingLayerAttribute]
		[SerializeField] private int _sortingLayer;
		#pragma warning restore 414
		
		void OnValidate()
		{
			if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().sortingLayerID = _sortingLayer;
			}
		}
#endif
	}
}
