using UnityEngine;

public class cInput : MonoBehaviour 
{
	public Camera inputCamera;
	public GameObject coinPrefab;

	private void Start ()
	{
		// Clicks that no NGUI widget catches are routed to this object, which is how OnClick sees
		// taps on the table.
		UICamera.fallThrough = this.gameObject;
	}

	void OnClick()
	{
		
		// if main menu is not up, dont allow clicking on the table
		if (cUI.activeId != cUI.UI.mainMenu)
		{
			return;
		}
		
		RaycastHit rayHit;
		
		Ray inputRay= inputCamera.ScreenPointToRay(Input.mousePosition);
		// Bitmask with only bit 10 set, so the raycast hits colliders on layer 10 and nothing
		// else, within 100 units.
		int mask = 1 << 10; // 10 is taps layer number
		if(Physics.Raycast(inputRay, out rayHit, 100f, mask))
		{
			// only allow taps on the drop zone and the plate
			if (rayHit.collider.tag != "dropZone" && rayHit.collider.tag != "dropZonePlate")
			{
				return;
			}
			
			Vector3 dropPoint = rayHit.point;
						
			// small coins
			if (rayHit.collider.tag == "smallCoin")
			{
				if (dropPoint.z > -1.7f)
				{
					return;
				}
			}
			
			// the plate
			if (rayHit.collider.tag == "dropZonePlate")
			{
				// The plate drops from a fixed height; other zone colliders drop from the hit
				// height plus an offset.
				dropPoint.y = gSimulation.dropY;
			}

			// the other parts of the collider
			else
			{
				dropPoint.y += gSimulation.dropThumbOffsetY;
			}
			
			// Z respect clamps - maximum z
			if ( dropPoint.z > gSimulation.dropMaxZ)
			{
				
				// if we're off bounds, but only by a little bit
				if ( dropPoint.z > gSimulation.dropMaxZ + gSimulation.dropZAllowedOffset)
				{
					// we're off bounds by too much, don't allow the drop
					return;
					
				}
				
				else
				{
					// we're off bounds by a little, snap to the zone, this gives wiggle room but prevents really far off drops
					dropPoint.z = gSimulation.dropMaxZ;
					
				}
				
			}
			

			
			// Runs before the limiter and coin checks, so the tap prompt is hidden even when this
			// drop is refused.
			cHud.DisableTapHere();
			

			
			// A limiter count of zero blocks the drop before coins are checked or spent.
			if (gSimulation.limiterCount == 0)
			{
				// limiter is on, do nothing except buzz the hud
				
				cHud.BuzzLimiter();
				
				return;
			}
			
			// if i have 0 coins, buzz the buy coins button until u make a buy
			if (cMasterPrefs.Instance.Coins <= 0)
			{
				cHud.BuzzCoinShop();

				// The need-coins dialog opens only while limiterCount is at least 5; otherwise
				// only the shop button is buzzed.
				if (gSimulation.limiterCount >= 5)
				{
					cHudDialogs.ShowNeedCoinsDialog();
				}
				
				return;
			}
			
			// sanity check that the drop point has been clamped correctly
			
			// Z respect clamps - minimum z
			if (dropPoint.z < gSimulation.dropMinZ)
			{
				dropPoint.z = gSimulation.dropMinZ;
			}
			
			// X respect clamps - min and max x
			if (dropPoint.x < gSimulation.dropMinX)
			{
				dropPoint.x = gSimulation.dropMinX;
			}
			if (dropPoint.x > gSimulation.dropMaxX)
			{
				dropPoint.x = gSimulation.dropMaxX;
			}
			
			
			
			// as a final check, make sure dropping coin is not in the HZ
			if (dropPoint.z - gSimulation.dropThumbOffset > gSimulation.dropMinZ) 
			{
				dropPoint.z -= gSimulation.dropThumbOffset;
			}
			
			// drop the coin
			cSpawner.DropTapCoin(dropPoint);
			
		}
		
	}
	
}
