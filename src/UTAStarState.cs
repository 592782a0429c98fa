/*
 * Scene state for drawing grid paths: begin finds template cubes, a floor and the main camera by
 * name, and builds a click plane from the floor's up vector and position. ShowPath clones a start
 * cube for the first node, an end cube for the last and path cubes in between, placing each at the
 * node's x and z. Screen points are mapped onto the click plane by casting a camera ray against
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UTAStarState : GameFramework.SceneState
{

    GameObject CubeWall;
    GameObject CubeStar;
    GameObject CubeEnd;
    GameObject CubePath;


    /// <summary>
    /// Plane through the floor's position with its up vector as normal; left at its default when no
    /// Floor object exists.
    /// </summary>
    Plane ClickPlane;

    Camera MainCamera;

    List<GameObject>    PathObjects = new List<GameObject>();

    Vector3 LeftPos;
    Vector3 RightPos;


    public UTAStarState(string name, string sceneName, GameFramework.GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {


    }


    //在這裡寫初始化
    public override void begin()
    {
        base.begin();


        CubeWall = GameObject.Find("CubeWall");
        CubeStar = GameObject.Find("CubeStar");
        CubeEnd = GameObject.Find("CubeEnd");
        CubePath = GameObject.Find("CubePath");
        
        GameObject Floor = GameObject.Find("Floor");
        if (Floor != null)
        {
            ClickPlane = new Plane(Floor.transform.up, Floor.transform.position);
        }
        else
        {
            Debug.LogWarning("找不到地板物件,無法建立點擊面");
        }

        GameObject MainCameraObject = GameObject.Find("Main Camera");
        if(MainCameraObject != null)
        {
            // The camera is searched on the object and its children; a missing object or component
            // only logs a warning.
            MainCamera = MainCameraObject.GetComponentInChildren<Camera>();
        }
        if (MainCamera == null)
        {
            Debug.LogWarning("找不到Camera,無法執行點擊功能");
        }



        UnitTest2();
    }


    //////////////////////////////////////////////////////////////////////////////////////
    void UnitTest1()
    {
    }

    void UnitTest2()
    {
    }

    //////////////////////////////////////////////////////////////////////////////////////

    //在這裡寫更新
    public override void update()
    {
    }

    void ShowPath(List<S_Coor<int>> Path)
    {
        // All three template cubes must exist, since each node clones one of them.
        if (CubeStar == null || CubeEnd == null || CubePath == null)
        {
            Debug.LogWarning("繪圖用元件不存在");
            return;
        }

        if (Path == null)
        {
            Debug.LogWarning("Path資料不存在");
            return;
        }

        // Cubes from the previous path are destroyed before the new path is drawn.
        foreach (GameObject PathObj in PathObjects)
        {
            GameObject.Destroy(PathObj);
        }

        int PathCount = Path.Count;
        for (int i = 0; i < PathCount; i++)
        {
            S_Coor<int> NodePos = Path[i];
            GameObject Object = null;
            // A one-node path gets only the start cube; a two-node path gets a start and an end
            // cube with nothing between.
            if (i == 0)
            {
                Object = GameObject.Instantiate(CubeStar) as GameObject; ;
            }
            else
                if (i == PathCount - 1)
                {
                    Object = GameObject.Instantiate(CubeEnd) as GameObject;
                }
                else
                {
                    Object = GameObject.Instantiate(CubePath) as GameObject;
                }
            Object.name = "Path[" + i + "] X:" + NodePos.x + ",Z:" + NodePos.z;
            // Nodes sit at height 0 with grid x and z used directly as world coordinates, so node
            // (3, 5) lands at (3, 0, 5).
            Object.transform.position = new Vector3(NodePos.x, 0, NodePos.z);
            PathObjects.Add(Object);
        }
    }

    public Vector3 ScreenPointToWorldPointOnPlane(Vector3 screenPoint, Plane plane, Camera camera)
    {
        //從相機座標射出一條線
        Ray ray = camera.ScreenPointToRay(screenPoint);
        return this.PlaneRayIntersection(plane, ray);
    }


    //射出的線是否和Plane相交 回傳地三維座標
    public Vector3 PlaneRayIntersection(Plane plane, Ray ray)
    {
        float dist = 0;
        // When Raycast returns false the distance still decides the point: a ray parallel to the
        // plane gives 0 and so the ray origin, and a ray pointing away gives a negative distance
        // and a point behind the camera.
        plane.Raycast(ray, out dist);
        return ray.GetPoint(dist);
    }
}
