/*
 * Drives parallax for the stadium backdrop from the main camera's horizontal movement. Each
 * LateUpdate measures how far the camera moved since the last frame and publishes that shift and a
 * boundary x as the static Dx and Px. It then shifts each layer's root by that layer's own factor
 * and asks each layer, plus the building and tooltip managers, to wrap its pieces. Start must run
 * first, because it caches the camera and each layer's starting position.
 */
using UnityEngine;

public class StadionBackground : MonoBehaviour
{
    #region Editor values
	
    //background layers
    public StadionForwardRoad forwardRoad;
    public StadionBackRoad backRoad;
    public StadionSeatingPlace seatingPlace;
    public StadionTrees trees;
    public StadionSky sky;
    
    //background objects
    public BuildingManagers buildingManager;
    public TooltipManager tooltipManager;
	
	#endregion
	
	#region Private fields
	
	private Transform forwardRoadLayer;
    private Transform backRoadLayer;
    private Transform seatingPlaceLayer;
    private Transform treesLayer;
    private Transform skyLayer;
    
    private Vector3 forwardRoadLayerPos;
    private Vector3 backRoadLayerPos;
    private Vector3 seatingPlaceLayerPos;
    private Vector3 treesLayerPos;
    private Vector3 skyLayerPos;
    
    private Transform cam;
    private float x;
    /// <summary>
    /// Used as the distance from the camera to the boundary x handed to the layers.
    /// </summary>
    private float w; //orthogonalSize * 2
    private bool isRestart;
	
    /// <summary>
    /// A layer moved by factor k times the camera shift drifts on screen at 1 - k of the camera
    /// speed: 0.25 for back roads, 0.2 for seating and 0.1 for trees. The sky moves fully with the
    /// camera and stays put on screen.
    /// </summary>
    private float backRoadKoef = 0.75f;
    private float seatingPlaceKoef = 0.8f;
    private float treesLayerKoef = 0.9f;
    
    #endregion
    
    #region Static properties
    
    private static float _dx = 0;
    private static float _px = 0;
    
    public static float Z { get; private set; }
    
    #endregion
    
    #region Methods
    
    public void ForceUpdate(float xCoordinate)
	{
		// Replacing the stored camera x makes the next shift run from xCoordinate to the real
		// camera position. For example, a stored 0 with the camera at 50 gives dX = 50 for every
		// layer.
		x = xCoordinate;
		
		LateUpdate();
	}
    
    #endregion
	
	#region Unity methods
	
	private void Awake()
	{
		useGUILayout = false;
		
		Z = transform.position.z;
	}
	
    // Use this for initialization
    private void Start()
	{	
		cam = Camera.mainCamera.transform;
		w = 2f * Camera.mainCamera.orthographicSize;
		x = cam.position.x;
		
		forwardRoadLayer = forwardRoad.transform;
        backRoadLayer = backRoad.transform;
        seatingPlaceLayer = seatingPlace.transform;
        treesLayer = trees.transform;
        skyLayer = sky.transform;
        
        forwardRoadLayerPos = forwardRoadLayer.position;
        backRoadLayerPos = backRoadLayer.position;
        seatingPlaceLayerPos = seatingPlaceLayer.position;
        treesLayerPos = treesLayer.position;
        skyLayerPos = skyLayer.position;
	}
	
	#endregion
	
    public void Restart()
	{
		isRestart = true;	
	}
	
    #region More properties
	
	/// <summary>
	/// Граничная координата фонового слоя
	/// </summary>
	public static float Px
	{
		get { return _px; }
	}
    
    /// <summary>
	/// На сколько изменилась координата камеры
	/// </summary>
    public static float Dx
    {
        get { return _dx; }
    }
    
    #endregion

	
	private void LateUpdate()
	{
		//рассчитать смещение камеры
		float newCamPos = cam.position.x;
		float dX = newCamPos - x;
		
		//обновить сохраненную позицию камеры
		x = newCamPos;
		
		//получить граничный бекграунд, оказавшийся позади камеры в соответствии со смещением
		float refObjPos;
		
		// The boundary sits one w behind the direction of travel, where pieces that have left the
		// view are caught; with no movement it is the camera x itself.
		if(dX > 0)
		{
			refObjPos = x - w;
		}
		else if(dX < 0)
		{
			refObjPos = x + w;
		}
		else
		{
			refObjPos = x;
		}
		
		//собственно зарегистрировать сдвиг
		_dx = dX;
		
		//зарегистрировать граничный бекграунд 
		_px = refObjPos;
	
		//позиция дороги (неподвижна)
		forwardRoadLayer.position = forwardRoadLayerPos;
		
		//позиция задних дорог 
		backRoadLayerPos.x += dX * backRoadKoef;
		backRoadLayer.position = backRoadLayerPos;
		
		//позиция задников
		seatingPlaceLayerPos.x += dX * seatingPlaceKoef;
		seatingPlaceLayer.position = seatingPlaceLayerPos;	
		
		//позиция деревьев
		treesLayerPos.x += dX * treesLayerKoef;
		treesLayer.position = treesLayerPos;
		
		//позиция неба
		skyLayerPos.x += dX;
		skyLayer.position = skyLayerPos;
		
		bool restart = false;
		
		// A pending Restart is consumed only in a frame where the camera moves left and the start
		// model exists. Until then, frames take the normal path.
		if(isRestart && dX < 0f && GameObject.Find("germesStartModel") != null)
			restart = true;
		
		if(restart)
		{
			// Instead of wrapping, the four stadium layers re-run InitPos, and the start position
			// and start model are carried along by the same shift.
			forwardRoad.InitPos();
			backRoad.InitPos();
			seatingPlace.InitPos();
			trees.InitPos();
			sky.UpdateLayer(dX, refObjPos);
            buildingManager.UpdateLayer(dX, refObjPos);
            tooltipManager.UpdateLayer(dX, refObjPos);
			
			PerseyStart.germesStartPosition.x += dX;
			GameObject.Find("germesStartModel").transform.Translate(dX, 0, 0);
			
			Ground.GetInstance().InitPos();
			
			isRestart = false;
		}
		else 
		{
			//обновить все бекграунды
			forwardRoad.UpdateLayer(dX, refObjPos);
			backRoad.UpdateLayer(dX, refObjPos);
			seatingPlace.UpdateLayer(dX, refObjPos);
			trees.UpdateLayer(dX, refObjPos);
			sky.UpdateLayer(dX, refObjPos);
            buildingManager.UpdateLayer(dX, refObjPos);
            tooltipManager.UpdateLayer(dX, refObjPos);
		}
	}
}
