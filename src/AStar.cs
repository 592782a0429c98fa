using System;
using System.Collections.Generic;
using UnityEngine;

// Artificial Intelligence A-star algorithm core logic.
internal class AStar
{
    /// <summary>
    /// FindPath returns one of these two codes; 0 is only used inside the search and is never
    /// returned.
    /// </summary>
    public const int                    PATH_FOUND          = 1;
    public const int                    PATH_NONEXISTENT    = 2;

    /// <summary>
    /// Normal_G never updates a node's cost once it is on the open list; Pricise_G re-checks it
    /// through CheckItemGValue.
    /// </summary>
    public const int                    Normal_G            = 1;
    public const int                    Pricise_G           = 2;

    /// <summary>
    /// These share the value 0: an unvisited cell in the list map, and a walkable cell in the path
    /// map.
    /// </summary>
    private const int                   m_notfinished       = 0;
    private const int                   m_notStarted        = 0;
    private const int                   m_walkable          = 0;    

    //====================================================//
    private int                         m_OptionG           = 0;
    
    private int                         m_onOpenList;
    private int                         m_numOfOpenListItems;
    private int                         m_newOpenListItemID;
    /// <summary>
    /// Open and closed markers rise by 2 on each search, so cells marked in older searches count as
    /// unvisited without clearing the grid.
    /// </summary>
    private int                         m_onClosedList      = 10;
    private int                         m_iMapWidth;
    private int                         m_iMapHeight;
    

    private AStarCell<Int16>            m_PathMap           = new AStarCell<Int16>();
    private S_Coor<int>                 m_Start             = default(S_Coor<int>);
    private S_Coor<int>                 m_Target            = default(S_Coor<int>);

    private AStarCell<int>              m_whichList         = new AStarCell<int>();
    private AStarCell<int>              m_parentX           = new AStarCell<int>();
    private AStarCell<int>              m_parentZ           = new AStarCell<int>();
    private AStarCell<int>              m_Gcost             = new AStarCell<int>();

    /// <summary>
    /// The heap is 1-based, so index 0 is never used; +2 leaves room for the root at 1 plus every
    /// cell.
    /// </summary>
    private int[]                       m_openList;
    private int[]                       m_openX;
    private int[]                       m_openZ;
    private int[]                       m_Fcost;
    private int[]                       m_Hcost;

    private List<S_Coor<int>>           m_vPath             = new List<S_Coor<int>>();
    
    //====================================================//
    public AStar() : base()
    {
        m_OptionG = Pricise_G;
    }

    //==============================//
    // create matrix 
    public void CreateArray()
    {
        //1.create matrix 
        //2.%%  m_PathMap size
        m_openList  =  new int [m_iMapWidth * m_iMapHeight + 2]; 
	    m_openX     =  new int [m_iMapWidth * m_iMapHeight + 2]; 
	    m_openZ     =  new int [m_iMapWidth * m_iMapHeight + 2]; 
	    m_Fcost     =  new int [m_iMapWidth * m_iMapHeight + 2]; //cost f    =(g+h)
	    m_Hcost     =  new int [m_iMapWidth * m_iMapHeight + 2]; //cost h    

        m_whichList.CreateCell(m_iMapHeight, m_iMapWidth, m_notStarted);
        // Parent fills use Height and Width as out-of-range markers, so a cell with no parent can
        // be spotted.
        m_parentX.CreateCell  (m_iMapHeight, m_iMapWidth, m_iMapHeight);
        m_parentZ.CreateCell  (m_iMapHeight, m_iMapWidth, m_iMapWidth);
        m_Gcost.CreateCell    (m_iMapHeight, m_iMapWidth, 0);
    }

    //==============================//
    // Sets the starting location for the search.
    /*****************\
       C-----X             C : Row,    X : Col
       |     |             Z : Row,    U : Col
       |     |
       U-----Z
    \*****************/
    public bool SetStart(int X, int Z)
    {
        // X is bounded by height and Z by width: X is the row and Z is the column.
        if (X > m_iMapHeight - 1 || X < 0 || Z > m_iMapWidth - 1 || Z < 0)
            return false;

        // The start must be a walkable cell; any nonzero cell value blocks it.
        if (m_PathMap.GetCell_Value(X, Z) != m_walkable)
            return false;

        m_Start.x = X;
        m_Start.z = Z;

        return true;
    }

    //==============================//
    // Sets the target location for the search.
    /*****************\
       C-----X             C : Row,    X : Col
       |     |             Z : Row,    U : Col
       |     |
       U-----Z
    \*****************/
    public bool SetTarget(int X, int Z)
    {
        if (X > m_iMapHeight - 1 || X < 0 || Z > m_iMapWidth - 1 || Z < 0)
            return false;

        if (m_PathMap.GetCell_Value(X, Z) != m_walkable)
            return false;

        m_Target.x = X;
        m_Target.z = Z;

        return true;
    }

    //==============================//
    // Finds a path from the specified starting location to the specified
    // ending location along the shortest valid path.
    // @return whether a path has been found. 1 is found, 2 is nonexistent
    public int FindPath()
    {
        int     result = 0;
        int     pathX;
        int     pathZ;

        pathX = pathZ = 0;

        //if it's an invalid destination, return 
        if (m_Start.x == m_Target.x && m_Start.z == m_Target.z)
            return PATH_NONEXISTENT;

        if (m_PathMap.GetCell_Value(m_Target.x, m_Target.z) != m_walkable)
            return PATH_NONEXISTENT;

        if (m_PathMap.GetCell_Value(m_Start.x, m_Start.z) != m_walkable)
            return PATH_NONEXISTENT;

        // Must be called after CreateArray; the heap arrays are sized from the map size at that
        // call.
        InitValueSetting();
        
        int Count = 0;
        do
        {
            //If the Open list is empty, then there is no path. 
            if ( m_numOfOpenListItems == 0)
            {
                result = PATH_NONEXISTENT;
                break;
            }

            //Pop first item off the List
            int     onOpenListID    = m_openList[1];
            pathX = m_openX[onOpenListID];
            pathZ = m_openZ[onOpenListID];

            //Add parentXval, parentZval to the closedList
            m_whichList.SetCell(pathX, pathZ, m_onClosedList); 

            // Open List
            m_openList[1] = m_openList[m_numOfOpenListItems]; 
			m_numOfOpenListItems = m_numOfOpenListItems - 1; 
            DownHeap(1); 

			// Check Adjacent
            CheckAdjacent(pathX, pathZ);

            // The search stops as soon as the target is put on the open list, not when it is
            // closed, so the path may not be the cheapest one.
            if(m_whichList.GetCell_Value(m_Target.x, m_Target.z) == m_onOpenList) 
            {
                result = PATH_FOUND;
                break;
            }

            Count++;

            //================================//
            //if the path is longer than 緕崕exists
	        if (Count > m_iMapHeight * m_iMapWidth)
	        {
		        break;
	        }
        }while(true);

        if (result == PATH_FOUND)
            ReadPath();

        return result;
    }

    public List<S_Coor<int>> GetPath()
    {
        return m_vPath;
    }

    //==============================//
    //  MapSizeX/Y may need to be changed --- just for performance purposes
    public void CreatePathMap(int iWidth, int iHeight)
    {
        m_iMapWidth  = iWidth;
        m_iMapHeight = iHeight;

        m_PathMap.CreateCell(m_iMapHeight, m_iMapWidth, (Int16)m_walkable);
    }

    //==============================//
    // Sets the map value of index(Row, Col) to Val
    /*****************\
       C-----X             C : Row,    X : Col
       |     |             Z : Row,    U : Col
       |     |
       U-----Z
    \*****************/
    public void SetPathMap(int Row, int Col, Int16 Val)
    {
        m_PathMap.SetCell(Row, Col, Val);
    }
    //==============================//
    // Sets the map value of index(X, Z) return the data
    /*****************\
       C-----X             C    : Row,    X : Col
       |     |             Z : Row,    U : Col
       |     |
       U-----Z
    \*****************/
    public Int16 GetPathMap(int Row, int Col)
    {
        return (Int16)m_PathMap.GetCell_Value(Row, Col);
    }
    
    //====================================================//
    // set init value to matix
    private void InitValueSetting()
    {
        // The marker values are only reset past one million, which keeps them far from int
        // overflow; the grid is cleared first so no stale marker can match.
        if (m_onClosedList > 1000000)
        {
            for (int x = 0; x < m_iMapHeight; x++)
                for (int z = 0; z < m_iMapWidth; z++)
                    m_whichList.SetCell(x, z, m_notStarted);

            m_onClosedList = 10;
        }
        m_onClosedList = m_onClosedList + 2; //changing the values of onOpenList and onClosed list is faster than redimming whichList() array
        m_onOpenList = m_onClosedList - 1;
        m_newOpenListItemID = 0;

        // The start cell is placed on the heap without a whichList mark; it is closed on the first
        // pop.
        m_numOfOpenListItems = 1;

        m_openList[1] = 1; //assign it as the top (and currently only) item in the open list, which is maintained as a binary heap (explained below)
        int     idx     = m_openList[1];
        m_openX[idx]    = m_Start.x;
        m_openZ[idx]    = m_Start.z;
        m_Gcost.SetCell(m_Start.x, m_Start.z, 0);
    }

    //===============================//
    //Once a valid path is found, it can be read by tracing the direction from the end point to the starting point
    private void ReadPath()
    {
        m_vPath.Clear();
        //========================//
        int     currZ = m_Target.x;
        int     currX = m_Target.z;
        
        do
        {
            S_Coor<int>     path    = default(S_Coor<int>);
            
            path.x      = currZ;
            path.z      = currX;

            m_vPath.Add(path);

            path.x      = m_parentX.GetCell_Value(currZ, currX);
            path.z      = m_parentZ.GetCell_Value(currZ, currX);

            currZ       = path.x;
            currX       = path.z;

        } while (currZ != m_Start.x || currX != m_Start.z);

        m_vPath.Reverse();
    }

    //=================================================//
    private void CheckAdjacent(int parentXval, int parentZval)
    {
        for (int z = parentZval - 1; z <= parentZval + 1; z++)
        {
            for (int x = parentXval - 1; x <= parentXval + 1; x++)
            {
                if (!(x < 0 || z < 0 || x >= m_iMapHeight || z >= m_iMapWidth))
                {
                    if (m_whichList.GetCell_Value(x, z) != m_onClosedList) //if not already on the closed list
                    {
                        if (m_PathMap.GetCell_Value(x, z) == m_walkable)//if its walkable
                        {
                            // A diagonal step is allowed only when both side cells are walkable,
                            // so paths never cut across a blocked corner.
                            if (m_PathMap.GetCell_Value(parentXval, z) == m_walkable && 
                                m_PathMap.GetCell_Value(x, parentZval) == m_walkable)
                            {
                                if (m_whichList.GetCell_Value(x, z) != m_onOpenList) //if it's not on the open list -
                                {
                                    m_numOfOpenListItems = m_numOfOpenListItems + 1; //add a new item to the open list
                                    m_newOpenListItemID = m_newOpenListItemID + 1; //let each new item have a unique id #

                                    AddToOpenList(m_newOpenListItemID, m_numOfOpenListItems, x, z, parentXval, parentZval);
                                }
                                else   //it was on the open list already
                                {
                                    if (m_OptionG == Pricise_G)
                                        CheckItemGValue(x, z, parentXval, parentZval);
                                }
                            }
                        }
                    }
                }
            } //end of for adjacentXval loop
        } //end of for adjacentZval loop
    }
    
    //============================//
    // an important function:
    // Function DownHeap and Function UpHeap compare the f values of the parent node 
    // and its child nodes in the binary heap and swap them if necessary
    private void DownHeap(int pos)
    {
        int     cIndex      = 0;
        int     swapTarget  = 0;

        int     tempItem    = 0;
        swapTarget          = pos;

        // A node keeps sinking only while it has children; ties are resolved towards the child on
        // the right.
        while (swapTarget * 2 <= m_numOfOpenListItems)
        {
            cIndex = swapTarget;
            if (2 * cIndex + 1 <= m_numOfOpenListItems)
            {
                if (m_Fcost[m_openList[cIndex]] >= m_Fcost[m_openList[2 * cIndex]])
                {
                    swapTarget = 2 * cIndex;
                }
                if (m_Fcost[m_openList[swapTarget]] >= m_Fcost[m_openList[2 * cIndex + 1]])
                {
                    swapTarget = 2 * cIndex + 1;
                }
            }
            else if (2 * cIndex <= m_numOfOpenListItems)
            {
                if (m_Fcost[m_openList[cIndex]] >= m_Fcost[m_openList[2 * cIndex]])
                {
                    swapTarget = 2 * cIndex;
                }
            }
            if (cIndex != swapTarget)
            {
                tempItem                = m_openList[cIndex];
                m_openList[cIndex]      = m_openList[swapTarget];
                m_openList[swapTarget]  = tempItem;
            }
            else break;
        }
    }

    //===========================//
    private void UpHeap(int pos)
    {
        while (pos != 1)
        {
            int     tempItem    = 0; 
            int     item        = m_openList[pos];
            int     its_parent  = m_openList[pos / 2];

            // The <= comparison lets an item with an equal F cost rise above its parent.
            if (m_Fcost[item] <= m_Fcost[its_parent])
            {
                tempItem        = m_openList[pos / 2];
                m_openList[pos / 2] = m_openList[pos];
                m_openList[pos] = tempItem;
                pos = pos / 2;
            }
            else
                break;
        }
    }
    
    //===========================//
    private void ReorderAllHeap()
    {
        //================================//
        //以位置(m_numOfOpenListItems / 2)之前來做排序
        for (int idx = m_numOfOpenListItems / 2; idx > 0; idx--)
        {
            DownHeap(idx);
        }
    }

    //==================================================//
    // put parentXval,parentZval to parentXval,parentZval stack (list),store its successor cost g and parent position in this matrix (Only F cost H cost will be used when verify all adaptive of the newGroup parent)

    private void AddToOpenList(int newItemID, int pos, int X, int Z, int parentXval, int parentZval)
    {
        //===================================================//
        m_openList[pos] = newItemID;
        m_openX[newItemID] = X;
        m_openZ[newItemID] = Z;

        //===================================================//
        //Assign G cost
        int G = GCost(X, Z, parentXval, parentZval);
        // G adds up along the chain of parents: a diagonal step then a straight one costs
        // 14+10=24.
        m_Gcost.SetCell(X, Z, m_Gcost.GetCell_Value(parentXval, parentZval) + G);

        //Assign H cost, which will never change for this particular tile.
        m_Hcost[newItemID] = HCost(X, Z);

        //Assign F cost =G+H
        m_Fcost[newItemID] = m_Gcost.GetCell_Value(X, Z) + m_Hcost[newItemID];

        //===================================================//
        //Assign parent position
        m_parentX.SetCell(X, Z, parentXval);
        m_parentZ.SetCell(X, Z, parentZval);

        //Set whichList data
        m_whichList.SetCell(X, Z, m_onOpenList);

        //Using UpHeap to sort the items on the stack
        UpHeap(pos);
    }

    //================================//
    // verify the new gMecost to check this node whether has some other faster route.
    private void CheckItemGValue(int X, int Z, int parentXval, int parentZval)
    {
        int G = GCost(X, Z, parentXval, parentZval);

        //=================================//
        /* 斛┍diagonal, cost 10
            *---*---*
            |10 |10 |
            *---*---*
            |10 |14 |
            *---*---*
         */
        int newG = m_Gcost.GetCell_Value(parentXval, parentZval) + G;

        //check new cost with current cost
        if (newG < m_Gcost.GetCell_Value(X, Z))
        {
            //change parent and g value
            m_parentX.SetCell(X, Z, parentXval);
            m_parentZ.SetCell(X, Z, parentZval);
            m_Gcost.SetCell(X, Z, newG);

            //re-sort as heap using Fcost
            int     idx         = LookForItem(X, Z);
            int     openListID  = m_openList[idx];

            // A lower G can only lower F, so the item only needs to move up the heap.
            m_Fcost[openListID] = m_Gcost.GetCell_Value(X, Z) + m_Hcost[openListID];
            UpHeap(idx);
        }
    }
    //================= internal function
    // calculate the G cost
    private int GCost(int X, int Z, int parentX, int parentZ)
    {
        //determine whether it's horizontal/vertical or diagonal
        if(Math.Abs(X - parentX) == 1 && Math.Abs(Z - parentZ) == 1)
            return 14;

        return 10;
    }
    
    //================= internal function
    // calculate the H cost
    private int HCost(int X, int Z)
    {
        //This will return the estimated cost for moving in a straight 
        //direction towards the goal.  I believe this is called 
        //"the heuristic" HCost
        return 10 * (Math.Abs(X - m_Target.x) + Math.Abs(Z - m_Target.z));
    }
    
    //================= internal function
    // search the input value at  m_openList, return the m_openList position
    private int LookForItem(int X, int Z)
    {
        // Linear scan of the heap, O(n) for each cost update.
        for (int idx = 1; idx <= m_numOfOpenListItems; idx++)
        {
            int     openListID  = m_openList[idx];

            if (m_openX[openListID] == X && m_openZ[openListID] == Z)
                return idx;
        }
        return 1;
    }
}

//=================================================================//
// Define Coordinate struct for specific type(ex:int, short)
public struct S_Coor<T>
{
    public T     x;
    public T     z;

    public S_Coor(T _x, T _z) { x = _x; z = _z; }
}
