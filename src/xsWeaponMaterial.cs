/*
 * Loads five weapon upgrade materials from Resources once, when the class is first used, into a
 * shared array; an entry is null if its asset does not load as a Material.
 */
using UnityEngine;

public class xsWeaponMaterial : MonoBehaviour
{
	public static Material[] MAT_UPGRADE= new Material[]{
		Resources.Load (xsIni.PATH_MATERIAL_WEAPON + "/WeaponMaterialLevel01", typeof(Material)) as Material,
		Resources.Load (xsIni.PATH_MATERIAL_WEAPON + "/WeaponMaterialLevel02", typeof(Material)) as Material,
		Resources.Load (xsIni.PATH_MATERIAL_WEAPON + "/WeaponMaterialLevel03", typeof(Material)) as Material,
		Resources.Load (xsIni.PATH_MATERIAL_WEAPON + "/WeaponMaterialLevel04", typeof(Material)) as Material,
		Resources.Load (xsIni.PATH_MATERIAL_WEAPON + "/WeaponMaterialLevel05", typeof(Material)) as Material
	};
}
