/*
 * Tracks one grid square's coordinates, the object standing on it and its physics layer, and
 * chooses the material that colors it. Materials load lazily into static fields shared by every
 * cell. Once a special material is set, the highlight, error, empty and validate methods return
 * early, so that look stays. Those setters apply their own material first, then validateColor
 * swaps in the occupied material when something stands on the cell.
 */
using UnityEngine;

public class xsCell : MonoBehaviour
{
	/// <summary>
	/// Grid coordinates; the game controller indexes its cell arrays and path maps with them.
	/// </summary>
	public int row;

	public int col;

	public static Material s_matDefault;

	public static Material s_matObjectOn;

	public static Material s_matHighligh;

	public static Material s_matEmpty;

	public static Material s_matError;

	private GameObject objectOn;

	private Renderer render;

	[HideInInspector]
	public bool specialCell;

	private Material specialMaterial;

	[HideInInspector]
	public bool moveable;

	private void Start()
	{
		if (this.render == null)
		{
			this.render = GetComponent<Renderer>();
		}
		// A special cell is skipped here so its special material stays.
		if (this.render != null && !this.specialCell)
		{
			this.render.material = getMatDefault();
		}
	}

	public void setSpecialCell(Material material)
	{
		// A null material clears the special state and restores the default look.
		this.specialCell = (material != null);
		this.specialMaterial = ((material != null) ? material : getMatDefault());
		if (this.render == null)
		{
			this.render = GetComponent<Renderer>();
		}
		if (this.render != null)
		{
			this.render.material = this.specialMaterial;
		}
	}

	public void setHighligh(bool b)
	{
		if (this.specialCell)
		{
			return;
		}
		if (this.render != null)
		{
			this.render.material = (b ? getMatHighligh() : getMatDefault());
			this.validateColor(false);
		}
	}

	public void setError(bool b)
	{
		if (this.specialCell)
		{
			return;
		}
		if (this.render != null)
		{
			this.render.material = (b ? getMatError() : getMatDefault());
			this.validateColor(false);
		}
	}

	public void setEmpty(bool b)
	{
		if (this.specialCell)
		{
			return;
		}
		if (this.render != null)
		{
			this.render.material = (b ? getMatEmpty() : getMatDefault());
			this.validateColor(false);
		}
	}

	public bool IsEmpty()
	{
		// A cell on the obstacle layer counts as occupied even with nothing set on it.
		return this.objectOn == null && gameObject.layer == LayerMask.NameToLayer(Layers.CELL);
	}

	public void setObjectOn(GameObject obj)
	{
		this.setObjectOn(obj, true);
	}

	public void setObjectOn(GameObject obj, bool checkValidateColor)
	{
		this.objectOn = obj;
		if (checkValidateColor)
		{
			this.validateColor(false);
		}
	}

	public Renderer getRenderer()
	{
		return this.render;
	}

	public GameObject getObjectOn()
	{
		return this.objectOn;
	}

	public void setObstacles(bool b)
	{
		this.setObstacles(b, true);
	}

	public void setObstacles(bool b, bool checkValidateColor)
	{
		// IsEmpty and the drag raycasts read this layer. Clearing the obstacle passes reset true,
		// which repaints the default material.
		gameObject.layer = LayerMask.NameToLayer(b ? Layers.OBSTACLES : Layers.CELL);
		if (checkValidateColor)
		{
			this.validateColor(!b);
		}
	}

	public static Material getMatDefault()
	{
		// If loading fails, the field stays null and the load is retried on the next call.
		if (xsCell.s_matDefault == null)
		{
			xsCell.s_matDefault = (Resources.Load(xsIni.PATH_MATERIAL_UI + "/Cell_Default", typeof(Material)) as Material);
		}
		return xsCell.s_matDefault;
	}

	public static Material getMatObjectOn()
	{
		if (xsCell.s_matObjectOn == null)
		{
			xsCell.s_matObjectOn = (Resources.Load(xsIni.PATH_MATERIAL_UI + "/Cell_ObjectOn", typeof(Material)) as Material);
		}
		return xsCell.s_matObjectOn;
	}

	public static Material getMatHighligh()
	{
		if (xsCell.s_matHighligh == null)
		{
			xsCell.s_matHighligh = (Resources.Load(xsIni.PATH_MATERIAL_UI + "/Cell_Highligh", typeof(Material)) as Material);
		}
		return xsCell.s_matHighligh;
	}

	public static Material getMatError()
	{
		if (xsCell.s_matError == null)
		{
			xsCell.s_matError = (Resources.Load(xsIni.PATH_MATERIAL_UI + "/Cell_Error", typeof(Material)) as Material);
		}
		return xsCell.s_matError;
	}

	public static Material getMatEmpty()
	{
		if (xsCell.s_matEmpty == null)
		{
			xsCell.s_matEmpty = (Resources.Load(xsIni.PATH_MATERIAL_UI + "/Cell_Empty", typeof(Material)) as Material);
		}
		return xsCell.s_matEmpty;
	}

	/// <summary>
	/// With reset false, only an occupied cell is repainted and an unoccupied one keeps its current
	/// material. With reset true, the default is applied even when something stands on the cell.
	/// </summary>
	public void validateColor(bool reset)
	{
		if (this.specialCell)
		{
			return;
		}
		if (this.render != null)
		{
			if (!reset && this.objectOn != null)
			{
				this.render.material = getMatObjectOn();
			}
			else if (reset)
			{
				this.render.material = getMatDefault();
			}
		}
	}
}
