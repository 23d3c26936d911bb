/*
 * Grid logic for a bubble-shooter board held in ExsitBubble, indexed [row][column], with rows
 * bounded by GRID_Y_SIZE and columns by GRID_X_SIZE. GetNeighbors finds the occupied cells around
 * a cell on an offset hex layout, and two flood fills build on it. The GetSameKindNeighbors family
 * gathers a connected run of one kind, passing through Special bubbles, and tracks visits with
 * each BubbleEle's destroyChecked flag. CheckFallBobble and FallCheck use fallChecked to find
 * bubbles no longer linked to row 0 or to an enabled stone. Shot handling bounces the moving
 * bubble off the side walls, tests it against existing bubbles, and places it by slot or into a
 * free column of row 0; CheckSpriteCollision fills localPositionNext, which AddLeaveBubble later
 * reads, so it must run first.
 */
using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Util;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Component.Page {


	public partial class ClassicSaveGamePage : BaseGamePage{

		// 获取同色邻居方法 new  2015.10.21-------------start  //
		public List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite){
			GameObject gogetSprite=ExsitBubble[ABobbleSprite.GetComponent<BubbleEle> ().newGridX] [ABobbleSprite.GetComponent<BubbleEle> ().gridY];
			
			// Clears destroyChecked on every bubble so an earlier search cannot block this one,
			// then marks and adds the bubble at the start cell, so the result begins with it
			// whenever that cell holds a bubble.
			List<GameObject> SameKindNeighbors =new List<GameObject>();
			
			for (int y = 0; y < GRID_Y_SIZE; y++)  
			{  
				for (int x = 0; x < GRID_X_SIZE; x++)  
				{ 
					gogetSprite=ExsitBubble[y][x];
					
					if(gogetSprite!=null){
						//若泡泡是存在的，设置它的destroyChecked为false  
						gogetSprite.GetComponent<BubbleEle>().destroyChecked = false;  
						if(y == ABobbleSprite.GetComponent<BubbleEle> ().newGridX&&x==ABobbleSprite.GetComponent<BubbleEle> ().gridY){
							gogetSprite.GetComponent<BubbleEle>().destroyChecked = true;  
							//中心泡泡
							SameKindNeighbors.Add(gogetSprite);  
						}
					}
				}  
			} 		
			// Floods outward from the start cell using the start bubble's own kind and order
			// counter 0; the list is filled in place.
			GetSameKindNeighbors(SameKindNeighbors,ABobbleSprite.GetComponent<BubbleEle> ().newGridX, ABobbleSprite.GetComponent<BubbleEle> ().gridY, ABobbleSprite.GetComponent<BubbleEle>().kind, 0);  
			return SameKindNeighbors; 
			
		}
		//获取消除的列表 考虑特殊泡泡
		private List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite,BubbleKind kind){
			// Same reset and seeding as the public overload, but the fill matches the kind passed
			// in rather than the start bubble's kind.
			GameObject gogetSprite=ExsitBubble[ABobbleSprite.GetComponent<BubbleEle> ().newGridX] [ABobbleSprite.GetComponent<BubbleEle> ().gridY];
			
			List<GameObject> SameKindNeighbors =new List<GameObject>();
			
			for (int y = 0; y < GRID_Y_SIZE; y++)  
			{  
				for (int x = 0; x < GRID_X_SIZE; x++)  
				{  
					
					gogetSprite=ExsitBubble[y][x];
					
					if(gogetSprite!=null){
						//若泡泡是存在的，设置它的destroyChecked为false  
						gogetSprite.GetComponent<BubbleEle>().destroyChecked = false;  
						if(y == ABobbleSprite.GetComponent<BubbleEle> ().newGridX&&x==ABobbleSprite.GetComponent<BubbleEle> ().gridY){
							gogetSprite.GetComponent<BubbleEle>().destroyChecked = true;  
							//中心泡泡
							SameKindNeighbors.Add(gogetSprite);  
						}
					}
				}  
			} 		
			GetSameKindNeighbors(SameKindNeighbors,ABobbleSprite.GetComponent<BubbleEle> ().newGridX, ABobbleSprite.GetComponent<BubbleEle> ().gridY, kind, 0);  
			
            return SameKindNeighbors;
		}
		//遍历方法
		public void GetSameKindNeighbors(List<GameObject>SameKindNeighbors,int newGridX,int gridY,BubbleKind Kind,int OrderIndex){
			// Depth-first fill from one cell. Every unvisited neighbour is marked destroyChecked
			// whether or not it matches, so a bubble of another kind is examined only once per
			// search. Example starting at 0: two same-kind neighbours get orderIndex 0 and 1, and
			// the fills below them start at 1 and 2.
			int orderIndex= OrderIndex; 

			List<GameObject> bubbles = GetNeighbors(newGridX, gridY);
            for (int i = 0; i < bubbles.Count; ++i)  
			{  
				GameObject bubble = bubbles[i];  

				if(bubble!=null&& !bubble.GetComponent<BubbleEle>().destroyChecked)  
				{  
					bubble.GetComponent<BubbleEle>().destroyChecked = true;  
					
					// A same-kind match is added and the fill continues from it; its kind equals
					// Kind here, so the searched kind stays the same.
					if(bubble.GetComponent<BubbleEle>().kind==Kind){
						bubble.GetComponent<BubbleEle>().orderIndex= OrderIndex;
						SameKindNeighbors.Add(bubble); 

						short InewGridX = (short)bubble.GetComponent<BubbleEle>().newGridX; 
						short IgridY = (short)bubble.GetComponent<BubbleEle>().gridY; 
						OrderIndex++;
						GetSameKindNeighbors(SameKindNeighbors,InewGridX,IgridY,bubble.GetComponent<BubbleEle>().kind,OrderIndex);
					}else if(bubble.GetComponent<BubbleEle>().kind==BubbleKind.Special){
						// It takes OrderIndex as already raised by earlier same-kind matches in
						// this loop, while its sub-fill starts from the separate orderIndex
						// counter.
						bubble.GetComponent<BubbleEle>().orderIndex=OrderIndex;
						SameKindNeighbors.Add(bubble); 
						
						short InewGridX = (short)bubble.GetComponent<BubbleEle>().newGridX; 
						short IgridY = (short)bubble.GetComponent<BubbleEle>().gridY; 
						
						orderIndex ++;
						
						GetSameKindNeighbors(SameKindNeighbors,InewGridX,IgridY,Kind,orderIndex);
					}
					
				}
			}
		}
		//新获取邻居方法列表 2015.10.21-------------end  //
		private List<GameObject> GetNeighbors(int newGridX,int gridY){
			List<GameObject> targets = new List<GameObject>();  
			
			// Rows are offset: on even rows the diagonal neighbours sit in columns gridY-1 and
			// gridY, on odd rows in gridY and gridY+1. Only occupied cells are returned, so the
			// list holds zero to six bubbles. Example: even row 2, column 3 gives
			// (2,2),(1,2),(3,2),(2,4),(1,3),(3,3); odd row 1, column 3 gives
			// (1,2),(2,3),(0,3),(0,4),(2,4),(1,4).
			if (newGridX % 2 == 0)  
			{  
				if(gridY > 0)  
				{  
					if(ExsitBubble[newGridX][gridY - 1] != null)  
						targets.Add(ExsitBubble[newGridX][gridY - 1]);  
					
					// Row bounds use GRID_Y_SIZE and column bounds GRID_X_SIZE, matching the
					// [row][column] indexing.
					if(newGridX > 0)  
					{  
						if(ExsitBubble[newGridX-1][gridY - 1]!=null)  
							targets.Add(ExsitBubble[newGridX - 1][gridY - 1]);  
					}  
					
					if(newGridX < GRID_Y_SIZE - 1)  
					{  
						if(ExsitBubble[newGridX + 1][gridY - 1]!=null)  
							targets.Add(ExsitBubble[newGridX + 1][gridY - 1]);  
					}  
				}  
				
				// On even rows the three right-hand cells share one guard, so in the last column
				// the diagonal cells at gridY are skipped as well.
				if(gridY < GRID_X_SIZE - 1)  
				{  
					if(ExsitBubble[newGridX][gridY + 1]!=null)  
						targets.Add(ExsitBubble[newGridX][gridY + 1]);  
					
					if(newGridX > 0)  
					{  
						if(ExsitBubble[newGridX - 1][gridY]!=null)  
							targets.Add(ExsitBubble[newGridX - 1][gridY]);  
					}  
					
					if(newGridX < GRID_Y_SIZE - 1)  
					{  
						if(ExsitBubble[newGridX + 1][gridY]!=null)  
							targets.Add(ExsitBubble[newGridX + 1][gridY]);  
					}  
				}  
			}  
			else  
			{  
				if(gridY > 0)  
				{  
					if(ExsitBubble[newGridX][gridY - 1]!=null)  
						targets.Add(ExsitBubble[newGridX][gridY - 1]);  
				}  
				
				if(newGridX < GRID_Y_SIZE - 1)  
				{  
					if(ExsitBubble[newGridX + 1][gridY]!=null)  
						targets.Add(ExsitBubble[newGridX + 1][gridY]);  
				}  
				
				if(newGridX > 0)  
				{  
					if(ExsitBubble[newGridX - 1][gridY]!=null)  
						targets.Add(ExsitBubble[newGridX - 1][gridY]);  
				}  
				
				if(gridY < GRID_X_SIZE - 1)  
				{  
					if(newGridX > 0)  
					{  
						if(ExsitBubble[newGridX- 1][gridY + 1]!=null)  
							targets.Add(ExsitBubble[newGridX - 1][gridY + 1]);  
					}  
					
					if(newGridX < GRID_Y_SIZE - 1)  
					{  
						if(ExsitBubble[newGridX + 1][gridY + 1]!=null)  
							targets.Add(ExsitBubble[newGridX + 1][gridY + 1]);  
					}  
				}  
				
				// On odd rows the same-row right neighbour is looked up only while gridY is below
				// GRID_X_SIZE - 2.
				if(gridY < GRID_X_SIZE - 2)  
				{  
					if(ExsitBubble[newGridX][gridY + 1]!=null)  
						targets.Add(ExsitBubble[newGridX][gridY + 1]);  
				}  
			}  
			
			return targets;
		}

		//获取当前泡泡六个方位的坐标
		private Vector2[]getNearPos(Vector2 bubblePos){
			
			// Index order is 0 upper-left, 1 upper-right, 2 left, 3 right, 4 lower-left, 5
			// lower-right, each 2*Radius from the centre at 60-degree steps. With Radius 22 the
			// diagonal offsets are (±22, ±38.1) and the side ones (±44, 0).
			Vector2[] nearPos =new Vector2[6];
			
			nearPos[0] = new Vector2( bubblePos.x - Radius*2 * Mathf.Cos(Mathf.PI/3),bubblePos.y + Radius*2 * Mathf.Sin(Mathf.PI/3));
			nearPos[1] = new Vector2( bubblePos.x + Radius*2 * Mathf.Cos(Mathf.PI/3),bubblePos.y + Radius*2 * Mathf.Sin(Mathf.PI/3));
			nearPos[2] = new Vector2( bubblePos.x - Radius*2,bubblePos.y);
			nearPos[3] = new Vector2( bubblePos.x + Radius*2,bubblePos.y);
			nearPos[4] = new Vector2( bubblePos.x - Radius*2 * Mathf.Cos(Mathf.PI/3),bubblePos.y - Radius*2 * Mathf.Sin(Mathf.PI/3));
			nearPos[5] = new Vector2( bubblePos.x + Radius*2 * Mathf.Cos(Mathf.PI/3),bubblePos.y - Radius*2 * Mathf.Sin(Mathf.PI/3));
			
			return nearPos;
		}

		//矫正泡泡坐标
		private int Correctionbits(BubbleEle shootBubble,BubbleEle collBubble){ 
			// Picks which of the six slots around the hit bubble the shot bubble lies nearest to,
			// returning 0 to 5 in getNearPos order; ties keep the lower index because the
			// comparison is strict.
			float[] disTance =new float[6];
			Vector2[] dollosPos=getNearPos(collBubble.transform.localPosition);
			for (int j=0; j<disTance.Length; j++) {
				disTance[j]=Vector2.Distance(shootBubble.transform.localPosition,dollosPos[j]);
			}
			int index =-1; float num=0;
			for (int i=0; i<disTance.Length; i++) {
				if(i==0){
					index = 0;
					num = disTance[0];
				}else if(disTance[i] < num)
				{
					num = disTance[i];
					index = i;
				}
			}
			// Edge remaps: an upper-left slot on column 0 becomes 5 on even rows and 4 on odd
			// rows, and an upper-right slot becomes 4 on column 9 or 5 on column 8.
			if (index == 0) {
				if(collBubble.gridY == 0)
				{
					index = (collBubble.newGridX % 2 == 0 ? 5 : 4);
				}
			}else if(index == 1)
			{
				if(collBubble.gridY == 9)
				{
					index = 4;
				}else if(collBubble.gridY == 8){
					index = 5;
				}
			}
			return index;
		}

		//是否脱落方法
		private List<GameObject> CheckFallBobble(){
			GameObject gogetSprite;
			// Marks everything reachable from row 0 or from an enabled stone and returns the rest,
			// in row-major order, as the bubbles that drop.
			List<GameObject> fallBubbles = new List<GameObject>();
			List<GameObject> stoneBubbles = new List<GameObject>();

			for (int y = 0; y < GRID_Y_SIZE; y++)  
			{  
				for (int x = 0; x < GRID_X_SIZE; x++)  
				{  
					gogetSprite=ExsitBubble[y][x];
					if(gogetSprite!=null){
						gogetSprite.GetComponent<BubbleEle>().fallChecked = false;
						// Only stones with ObstacleEnabled act as extra anchors.
						if(gogetSprite.GetComponent<BubbleEle>().kind==BubbleKind.Stone&&gogetSprite.GetComponent<BubbleEle>().ObstacleEnabled){
							stoneBubbles.Add(gogetSprite);
						}
					}
				}
			}

			for (int x = 0; x < GRID_X_SIZE; x++)  
			{  
				// Each root is marked before FallCheck runs so the fill does not come back into
				// it.
				if(ExsitBubble[0][x]!=null){
					ExsitBubble[0][x].GetComponent<BubbleEle>().fallChecked = true;
					FallCheck(0, x);
				}
			}

			for (int i = 0; i < stoneBubbles.Count; i++)  
			{  
				gogetSprite=stoneBubbles[i];
				// Stones already reached from row 0 are skipped; the others start their own fill,
				// so a cluster hanging from such a stone stays up.
				if(!gogetSprite.GetComponent<BubbleEle>().fallChecked){
					gogetSprite.GetComponent<BubbleEle>().fallChecked = true;
					FallCheck(gogetSprite.GetComponent<BubbleEle>().newGridX, gogetSprite.GetComponent<BubbleEle>().gridY);
				}
			}

			for (int y = 0; y < GRID_Y_SIZE; y++)  
			{  
				for (int x = 0; x < GRID_X_SIZE; x++)  
				{  
					gogetSprite=ExsitBubble[y][x];
					if(gogetSprite!=null&&!gogetSprite.GetComponent<BubbleEle>().fallChecked){
						fallBubbles.Add(gogetSprite);
					}
				}
			}
			return fallBubbles;
		}
			
	
		#region
		//掉落检测方法
		private void FallCheck(int newGridX,int gridY){
			// Depth-first marking of fallChecked over occupied neighbours; GetNeighbors returns no
			// nulls, so no null check is needed. Callers set fallChecked on the start cell first.
			List<GameObject>  bubbles = GetNeighbors(newGridX, gridY);
			for (int i = 0; i < bubbles.Count; ++i)  
			{  
				GameObject bubble = bubbles[i];  
				BubbleEle bubbleTemp = bubble.GetComponent<BubbleEle>();  
				
				if(!bubbleTemp.fallChecked)  
				{  
					bubbleTemp.fallChecked = true;  
					FallCheck(bubbleTemp.newGridX,bubbleTemp.gridY);  
				}  
			}


		}
		#endregion

		private void CheckShootBubble( ){

			if (checkBubble != null) {
				// IronBall shots leave here before any wall handling.
				if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.IronBall) {

					return;
				}
				// Bomb bubbles use a wider width, so they meet the walls earlier; the walls stand
				// at x = ±(240 - BubbleWidth/2 - offsetDis).
				var BubbleWidth = checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb ? 48 : 44;

				var moveBubbleNextPos = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition( );

				
				// If the next step crosses the right wall, the bubble is put on the wall and y is
				// moved back by the overshoot times tan(angle); MoveAngle is mirrored as |π -
				// MoveAngle|, so π/3 becomes 2π/3. Example with width 44 and offsetDis 0: the wall
				// is at 218, and a next x of 225 gives an overshoot of 7.
				if (moveBubbleNextPos.x > (240 - BubbleWidth / 2 - offsetDis) )
				{
					checkBubble.transform.localPosition = new Vector2(240 - BubbleWidth / 2 - offsetDis, moveBubbleNextPos.y - (moveBubbleNextPos.x - (240 - BubbleWidth / 2 - offsetDis)) * Mathf.Tan(angle));
					checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
				}
				else if (moveBubbleNextPos.x < (-240 + BubbleWidth / 2 + offsetDis)) 
				{
					// Same clamp and mirror for the left wall.
					checkBubble.transform.localPosition =  new Vector2(-240 + BubbleWidth / 2 + offsetDis, moveBubbleNextPos.y - (-240 + BubbleWidth / 2 + offsetDis - moveBubbleNextPos.x) * Mathf.Tan(angle));
					checkBubble.GetComponent<BubbleEle>().MoveAngle = Mathf.Abs(Mathf.PI - checkBubble.GetComponent<BubbleEle>().MoveAngle);
				}
			}
		}

		#region 碰撞判断
		/// <summary>
		/// Returns true at the first existing sprite, in list order, whose centre is within
		/// 2*Radius + offset of the sprite's next position, and stores it in collisionBubbleSprite;
		/// the hit is the first found, not necessarily the nearest.
		/// </summary>
		public bool CheckSpriteCollision(GameObject Sprite, List<GameObject> ExistSprite ) {
			
			if (Sprite == null) 
				return false;
			
			// localPositionNext stays at zero when the list is empty; otherwise it keeps the next
			// position, which AddLeaveBubble reads.
			localPositionNext = Vector3.zero;

			for (var i = 0 ; i < ExistSprite.Count ; i ++ ) {
				var anotherSprite = ExistSprite[i];

				localPositionNext = Sprite.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
				if (Vector2.Distance(localPositionNext, anotherSprite.transform.localPosition) <= (Radius*2 + offset)) {
					collisionBubbleSprite = anotherSprite;
					return true;
				}

			}
			return false;
		}
		#endregion

		private void AddLeaveBubble(){
			// Column centres of row 0 are at x = -197 + i*44, and only the x distance counts.
			// Example: localPositionNext.x = 10 gives column 4 at -21 (31 away) and column 5 at 23
			// (13 away), so column 5 wins; ties keep the lower column.
			float[] distance =new float[GRID_X_SIZE];
			for (int i=0; i<GRID_X_SIZE; i++) {
				distance[i]=Vector2.Distance(new Vector2(-197 + i * 44, 0),new Vector2(localPositionNext.x, 0));
			}
			
			int index =-1; float num=0;
			for (int i=0; i<distance.Length; i++) {
				if(i==0){
					index = 0;
					num = distance[0];
				}else if(distance[i] <num)
				{
					num = distance[i];
					index = i;
				}
			}
			
			// When the nearest column is taken, the search moves to the nearest column not yet
			// tried. If every column has been tried it stops.
			while (ExsitBubble[0][index] != null)  
			{  
				distance[index]=float.MaxValue;
				// IndexOf on the minimum returns the first column with that distance, so ties
				// again go to the lower index.
				int next=System.Array.IndexOf(distance,distance.Min());
				if(distance[next]<float.MaxValue){
					index=next;
				}else{
					break;
				}
			}  

			// The new bubble is created from the Bubble prefab, registered in gameObjContainer
			// under 0_ followed by the column, and set up at row 0 with the shot bubble's kind.
			ExsitBubble[0][index] = (GameObject)GameObject.Instantiate(Res.GameObjects["Bubble"]);
			gameObjContainer.AddGo( ExsitBubble[0][index], 0 + "_" + index, string.Empty );
			ExsitBubble[0][index].GetComponent<BubbleEle>().Initialize(0, index, checkBubble.GetComponent<BubbleEle>().kind, false, false,false );
			
			newBubble = ExsitBubble[0][index]; 
			//消除清单清除 防止下次射击的时候存在
			CheckList.Clear();
		}
	}
}
