using UnityEngine;
using System;
using System.Text;
using System.Globalization;

/// <summary>
/// 공용 계산과 오브젝트 처리 함수 모음.
/// </summary>
public class UtilMain
{
	/// <summary>
	/// 방어, 회피, 치명 수치를 확률(%)로 바꾼다. 수치가 커질수록 100 에 가까워진다. 100 이면 50%.
	/// </summary>
	public static float get_PerData(float _value)
	{
		return _value / (_value + 100f) * 100f;
	}

	/// <summary>
	/// 방어 관통 수치를 0~1 비율로 바꾼다. 100 이면 0.5.
	/// </summary>
	public static float get_ReducePerData(float _value)
	{
		return _value / (_value + 100f);
	}

	// 1234567 -> "1,234,567"
	public static string NumAddComma(long _num)
	{
		return _num.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	// (2, 5) -> "05"
	public static string NumFrontAddZero(int _digit, int _num)
	{
		return _num.ToString(CultureInfo.InvariantCulture).PadLeft(_digit, '0');
	}

	public static void ChangeLayersRecursively(Transform _trans, string _layerName)
	{
		ChangeLayersRecursively(_trans, LayerMask.NameToLayer(_layerName));
	}

	public static void ChangeLayersRecursively(Transform _trans, int _layer)
	{
		_trans.gameObject.layer = _layer;
		foreach (Transform child in _trans)
		{
			ChangeLayersRecursively(child, _layer);
		}
	}

	/// <summary>
	/// 하위 렌더러의 모든 재질을 이름의 셰이더로 바꾸고 틴트 색을 준다.
	/// </summary>
	public static void ChangeMaterialShader(GameObject _obj, string _shaderName, Color _tintColor)
	{
		Shader shader = Shader.Find(_shaderName);
		if (shader == null) return;

		Renderer[] renderers = _obj.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] mats = renderers[i].materials;
			for (int j = 0; j < mats.Length; j++)
			{
				mats[j].shader = shader;
				if (mats[j].HasProperty("_TintColor"))
				{
					mats[j].SetColor("_TintColor", _tintColor);
				}
			}
		}
	}

	/// <summary>
	/// 하위 렌더러의 모든 재질에서 이름의 텍스쳐 속성을 바꾼다.
	/// </summary>
	public static void ChangeMaterialTexture(GameObject _obj, string _propertyName, Texture _tex)
	{
		Renderer[] renderers = _obj.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] mats = renderers[i].materials;
			for (int j = 0; j < mats.Length; j++)
			{
				mats[j].SetTexture(_propertyName, _tex);
			}
		}
	}

	/// <summary>
	/// 유닛 스킨 메쉬의 재질 목록. 스킨 메쉬가 없으면 빈 배열.
	/// </summary>
	public static Material[] GameObjectFindMaterials(GameObject _obj)
	{
		SkinnedMeshRenderer skin = _obj.GetComponentInChildren<SkinnedMeshRenderer>();
		if (skin == null) return new Material[0];
		return skin.materials;
	}

	/// <summary>
	/// 캐릭터 컨트롤러를 다른 오브젝트에 같은 크기로 만든다.
	/// </summary>
	public static CharacterController CopyCharacter(CharacterController _src, GameObject _target)
	{
		CharacterController copy = _target.GetComponent<CharacterController>();
		if (copy == null) copy = _target.AddComponent<CharacterController>();
		copy.center = _src.center;
		copy.height = _src.height;
		copy.radius = _src.radius;
		return copy;
	}

	public static string getBase64String(string _text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_text));
	}
}
