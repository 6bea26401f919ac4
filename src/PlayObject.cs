/*
 * Base class for scene objects that are hidden and shown again rather than rebuilt, together with
 * the ComponentBase scripts under them. InitializeWithComponents switches the hierarchy on, then
 * runs the Initialize hook, each cached child component's Initialize and InitializeComplete, in
 * that order. DeactivateWithComponents destroys what AddComponentBase attached at runtime before
 * it deactivates the cached components and the hierarchy. Invulnerability and deactivation are
 * stored as absolute Time.time deadlines.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlayObject : MonoBehaviour
{
	[SerializeField] private int m_bufferSize;
	[SerializeField] private bool m_createIfBufferIsEmpty = true;
	[SerializeField] private bool m_alternativeObjectCreate = true;
	[SerializeField] private string m_alternativeObjectName = "_obstacles/MegaCoin";

	public bool CreateIfBufferIsEmpty
	{
		get { return m_createIfBufferIsEmpty; }
	}

	public bool AlternativeObjectCreate
	{
		get { return m_alternativeObjectCreate; }
	}

	public string AlternativeObjectName
	{
		get { return m_alternativeObjectName; }
	}

	public Transform PlayTransform
	{
		get
		{
			if (playTransform == null)
			{
				playTransform = transform;
			}

			return playTransform;
		}
	}

	public abstract string GetKeyName();

	private float m_deactivateTime;

	private List<ComponentBase> m_runtimeComponent;
	private List<Transform> m_runtimeChildComponent;
	private float m_invulnerableEnd;

	private ComponentBase[] m_componentsInChildren;
	private Transform playTransform;

	/// <summary>
	/// Stores an end time, not a duration: called with 2 when Time.time is 10, IsInvulnerable stays
	/// true until Time.time reaches 12.
	/// </summary>
	public void SetInvulnerableTime (float time) {
		m_invulnerableEnd = Time.time + time;
	}

	public bool IsInvulnerable () {
		return Time.time < m_invulnerableEnd;
	}

	public void SetDeactivateTime (float time)
	{
		m_deactivateTime = time + Time.time;
	}

	public float GetDeactivateTime()
	{
		return m_deactivateTime;
	}

	public int GetBufferSize()
	{
		return m_bufferSize;
	}

		public void InitializeWithComponents (bool firstInit)
	{
		if (firstInit) { //при первой инициализации берем все компоненты скрипта.
			// Only ComponentBase scripts present at the first call are cached. Ones added later
			// through AddComponentBase go into the runtime lists instead.
			m_componentsInChildren = GetComponentsInChildren<ComponentBase>();
		}

		gameObject.SetActiveRecursively(true);
		Initialize(firstInit);

		if (m_componentsInChildren != null) {
			foreach (ComponentBase i_comp in m_componentsInChildren) {
				i_comp.Initialize(this, firstInit);
			}
		}

		InitializeComplete ();
	}

	public void DeactivateWithComponents ()
	{
		if (m_runtimeComponent != null) { //компоненты, созданные в рантайме, уничтожаем. Они не в прегабе, не покрывются основными классами действий.
			foreach (ComponentBase i_comp in m_runtimeComponent) {
				Destroy(i_comp);
			}
			m_runtimeComponent = null;
		}

		if (m_runtimeChildComponent != null) { //дочерние компоненты, созданные в рантайме, уничтожаем.
			foreach (Transform i_comp in m_runtimeChildComponent) {
				if (i_comp != null)
					Destroy(i_comp.gameObject);
			}
			m_runtimeChildComponent = null;
		}

		foreach (ComponentBase i_comp in m_componentsInChildren) //компоненты, из прегаба, деактивируем.
		{
			i_comp.Deactivate();
		}

		Deactivate();
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Holds the last layer requested, so a repeated request returns at once. It starts outside the
	/// layer range, so the first call with a real layer is never skipped.
	/// </summary>
	int oldLayer = -100500;
	
	public void SetLayer(int layer)
	{
		if (oldLayer == layer)
			return;
		
		oldLayer = layer;
		
		// sizeof(int) * 8 is 32, so only layers 0 to 31 are applied, and only GameObjects holding
		// a Collider change layer. An out-of-range layer is still remembered.
		if (layer >= 0 && layer < sizeof(int) * 8)
		{
			Collider[] childColliders = GetComponentsInChildren<Collider>();
			
			int count = childColliders.Length;
			
			for (int i = 0; i < count; i++)
			{
				childColliders[i].gameObject.layer = layer;
			}
		}
	}

	/// <summary>
	/// Instantiates the prefab at the origin and parents it to this object's parent, making it a
	/// sibling rather than a child. Its Transform is recorded so that DeactivateWithComponents
	/// destroys the whole GameObject.
	/// </summary>
	public ComponentBase AddComponentBase(Transform prefab) {
		if (m_runtimeChildComponent == null)
			m_runtimeChildComponent = new List<Transform>();
		ComponentBase result = ((Transform) Instantiate(prefab,Vector3.zero,Quaternion.identity)).GetComponent<ComponentBase>();
		result.Initialize(this, false);
		result.transform.parent = transform.parent;
		m_runtimeChildComponent.Add(result.transform);
		return result;
	}

	/// <summary>
	/// The component goes on this GameObject itself and is recorded, so that
	/// DeactivateWithComponents destroys just that component.
	/// </summary>
	public ComponentBase AddComponentBase(System.Type iCompClass){ //добавляем компонент рантайме
		if (m_runtimeComponent == null)
			m_runtimeComponent = new List<ComponentBase>(); //важно сохранить ссылку на добавленный компонент
		ComponentBase result = (ComponentBase) gameObject.AddComponent(iCompClass);
		result.Initialize(this, false);
		m_runtimeComponent.Add(result);
		return result;
	}

	public virtual void Initialize(bool firstInit)
	{
	}

	public virtual void InitializeComplete()
	{

	}

	public virtual void Play()
	{
	}

	public virtual void KillPlayObject()
	{
	}

	public virtual void Deactivate()
	{
	}

	public virtual bool ChanceToCreate
	{
		get { return true; }
	}
}
