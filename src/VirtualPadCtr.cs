/*
 * Edit handle for one part of the on-screen pad. VirtualPadPositioning places one on each part in
 * edit mode and hands it the part with init. Dragging the handle moves the part with it; dragging
 * from its corner knob (ob_size) resizes the part by how far the pointer is pulled from the part's
 * centre. The part's own transform is changed, and VirtualPadPositioning reads it back when
 * editing ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VirtualPadCtr {
public class Ctr : MonoBehaviour, IPointerDownHandler, IDragHandler {
	public GameObject ob_size;
	GameObject target;
	bool size_mode;
	float size_len;
	Vector3 size_scale;

	public void init(GameObject target){
		this.target=target;
	}
	public void OnPointerDown(PointerEventData e){
		size_mode=(e.pointerEnter==ob_size);
		size_len=getLength(e.position);
		size_scale=target.transform.localScale;
	}
	public void OnDrag(PointerEventData e){
		if(size_mode){
			target.transform.localScale=size_scale*(getLength(e.position)/size_len);
		}else{
			transform.position+=(Vector3)e.delta;
			target.transform.position=transform.position;
		}
	}
	float getLength(Vector2 p){
		Vector3 d=(Vector3)p-target.transform.position;
		return Mathf.Sqrt(d.x*d.x+d.y*d.y);
	}
}
}
