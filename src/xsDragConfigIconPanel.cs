/*
 * Shows a preview of the drag offset. It reads the current horizontal and vertical slider values
 * and places the weapon icon left of this panel by the horizontal value and above it by the
 * vertical value. It then stretches the line sprite from the panel to the icon.
 * xsDragConfigVertical calls updatePosition whenever its slider changes.
 */
using UnityEngine;

public class xsDragConfigIconPanel : MonoBehaviour {
	public GameObject weapon;
	public GameObject line;
	
	public void updatePosition(){
		float valueHorizontal = 0;
		float valueVertical = 0;
		
		xsDragConfigHorizontal configHorizontal = FindObjectOfType<xsDragConfigHorizontal>();
		if(configHorizontal != null){
			valueHorizontal = configHorizontal.getValue();
		}
		
		xsDragConfigVertical configVertical = FindObjectOfType<xsDragConfigVertical>();
		if(configVertical != null){
			valueVertical = configVertical.getValue();
		}
		
		if(weapon != null){
			// The offset directions match xsDragController, which also subtracts the horizontal
			// value and adds the vertical one.
			Vector2 pos2 = transform.position;
			pos2.x -= valueHorizontal;
			pos2.y += valueVertical;
			weapon.transform.position = pos2;
			
			Strech(line, transform.position, pos2, true);
			
		}
		
	}
	
	/// <summary>
	/// Centres the sprite between the two points and turns its local x axis along the segment,
	/// reversed when _mirrorZ is set. It sets x scale to the segment length, so from (0,0) to
	/// (30,40) the centre is (15,20) and scale.x is 50.
	/// </summary>
	public void Strech(GameObject _sprite, Vector3 _initialPosition, Vector3 _finalPosition, bool _mirrorZ) {
		
          Vector3 v3Center = (_initialPosition + _finalPosition) / 2.0f;
          _sprite.transform.position = v3Center;
		  Vector3 direction = _finalPosition - _initialPosition;
          direction = Vector3.Normalize(direction);
          _sprite.transform.right = direction;
		
		 	
		  if (_mirrorZ)
          {
             _sprite.transform.right *= -1;
          }
		
 
		 Vector3 scale = new Vector3(1f, 1f, 1f);
          scale.x = Vector3.Distance(_initialPosition, _finalPosition);
          _sprite.transform.localScale = scale;
		
     }
}
