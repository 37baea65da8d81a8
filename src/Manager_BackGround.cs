/*
 * Draws an animated grid backdrop that survives scene loads and is reached through a lazily cached
 * singleton. Init runs once and clones the Pf_Line sprite into vertical lines, finely spaced
 * horizontal lines, dots at major grid crossings and cell-filling blocks. Show, through the two
 * public show methods, calls Init and sets the layer. On the Main layer it lets FixedUpdate drive
 * three independent tracks: bands sweeping down the horizontal lines, dot fades and a staggered
 * fade of scattered blocks. Each track idles at type -1 and returns there through its Reset
 * method. FixedUpdate then restarts the line track on the next step, and the dot and block tracks
 * after a 1-second wait. The block hold timer uses DeltaTime, which Reset and StartAnimation also
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_BackGround : MonoBehaviour
{
	public GameObject layermask_Main;
	public GameObject layermask_Loading;

	public GameObject GO_BackGround;
	public PackedSprite PS_BG;
	public PackedSprite PS_Light;
	/// <summary>
	/// Template cloned for every line, dot and block; Init deactivates it after cloning.
	/// </summary>
	public PackedSprite Pf_Line;

	/// <summary>
	/// Vertical lines spanning the full height; X is the column index.
	/// </summary>
	public List<BackGroundObject> listWidthLines = new List<BackGroundObject>();
	/// <summary>
	/// Horizontal lines in bottom-to-top order, which the sweep bands walk by index. Y is 1 on each
	/// tenth line, the major lines that line up with the dot rows.
	/// </summary>
	public List<BackGroundObject> listHeightLines = new List<BackGroundObject>();

	public List<BackGroundObject> listDots = new List<BackGroundObject>();
	public List<BackGroundObjectBlock> listBlocks = new List<BackGroundObjectBlock>();

	private int AnimationType = -1;
	private int LastAnimationType = -1;
	/// <summary>
	/// Band positions as fractional indices into listHeightLines; each one drops by 15 lines per
	/// second.
	/// </summary>
	public List<float> listMover = new List<float>();

	private float DeltaTimeStartAnim = 0.0f;

	public int AnimationTypeDots = -1;
	public float DeltaTimeStartAnimDots = 0.0f;
	public float DeltaTimeDots = 0.0f;
	public int AnimationStepDots = -1;

	public int AnimationTypeBlock = -1;
	public float DeltaTimeStartAnimBlock = 0.0f;

	private Color LineColor = Color.white;
	private Color DotColor = Color.white;
	private Color BlockColor = Color.white;

	private float BlingLineRate;
	private bool OnInit = false;
	private int LineCountX = 0;
	private int LineCountY = 0;
	private int LineCountInternal = 0;
	/// <summary>
	/// Half-width of a sweep band, measured in lines.
	/// </summary>
	private int BlingLineCount = 0;

	private float DeltaTime = 0.0f;

	public List<BackGroundObjectBlock> listAnimBlocks = new List<BackGroundObjectBlock>();
	private float Anim4_BlockAppearTime;
	private float Anim4_BlockAppearIntervalTime;

	private static Manager_BackGround s_Instance = null;
	public static Manager_BackGround instance
	{
		get
		{
			if(s_Instance == null)
			{
				// Finds the scene instance on first access and caches it until application quit
				// clears it.
				s_Instance = GameObject.FindObjectOfType(typeof(Manager_BackGround)) as Manager_BackGround;
			}
			return s_Instance;
		}
	}

	private BackGroundLayer backgroundLayer;
	private bool OnAnimation;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// Starts hidden until a show call is made.
		Hide();
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	// Use this for initialization
	public void Init()
	{
		// Later calls do nothing, so the grid is never rebuilt even if the screen size changes.
		if(!OnInit)
		{
			OnInit = true;
			
			Vector3 scale = PS_BG.transform.localScale;
			scale.x = AManager.instance.ScreenWidth;
			scale.y = AManager.instance.ScreenHeight;
			PS_BG.transform.localScale = scale;
			PS_BG.Color = Supporter.GetColorFromInteger(1,5,22, 255);

			if(Pf_Line != null)
			{
				LastAnimationType = -1;

				float LineSize = 2.0f;

				LineColor = Supporter.GetColorFromInteger(86, 166, 207, Mathf.CeilToInt(255 * 0.035f));
				DotColor = LineColor;
				// Dots are drawn at 5 times the line alpha and blocks at 1.5 times.
				DotColor.a *= 5.0f;
				BlockColor = LineColor;
				BlockColor.a *= 1.5f;

				BlingLineRate = 5.0f;

				LineCountX = 19;
				
				// Spacing splits the width into LineCountX+1 equal gaps; a ScreenWidth of 1280
				// gives 64 units, with the first line at -576.
				float posCursor_X = (float)AManager.instance.ScreenWidth / (LineCountX + 1);
				float posX = (float)AManager.instance.ScreenWidth * -0.5f;
				for(int i=0; i<LineCountX; i++)
				{
					posX += posCursor_X;
					
					Vector3 spawnPosition = new Vector3(posX, 0, Pf_Line.transform.position.z-100.0f);
					PackedSprite tmpPS = (PackedSprite)Instantiate(Pf_Line, spawnPosition, Quaternion.identity);
					if(tmpPS != null)
					{
						tmpPS.transform.parent = GO_BackGround.transform;
						// Lines are sized to twice the screen so they overrun both edges.
						tmpPS.SetSize(LineSize, AManager.instance.ScreenHeight * 2.0f);

						BackGroundObject tmpBackGroundObject = new BackGroundObject();
						tmpBackGroundObject.PS = tmpPS;
						tmpBackGroundObject.X = i;
						tmpBackGroundObject.Y = 0;
						
						listWidthLines.Add(tmpBackGroundObject);
					}
				}
				
				// Counts the major rows that fit the height: a ScreenHeight of 720 with spacing 64
				// gives ceil(11.25)-1 = 10 rows.
				LineCountY = Mathf.CeilToInt((float)AManager.instance.ScreenHeight / posCursor_X) - 1;
				posX = (float)AManager.instance.ScreenHeight * -0.5f;

				LineCountInternal = 10;
				// Ten minor lines per major cell; with spacing 64 they sit 6.4 apart.
				float posCursor_Y = posCursor_X / LineCountInternal;

				// The band width follows the spacing in units, not the line count: 6.4*1.5 rounds
				// up to a half-width of 10 lines.
				BlingLineCount = Mathf.CeilToInt(posCursor_Y * 1.5f);

				for(int i=0; i<LineCountY; i++)
				{
					for(int j=0; j<LineCountInternal; j++)
					{
						posX += posCursor_Y;
						
						Vector3 spawnPosition = new Vector3(0, posX, Pf_Line.transform.position.z-100.0f);
						PackedSprite tmpPS = (PackedSprite)Instantiate(Pf_Line, spawnPosition, Quaternion.identity);
						if(tmpPS != null)
						{
							tmpPS.transform.parent = GO_BackGround.transform;
							tmpPS.SetSize((float)AManager.instance.ScreenWidth * 2.0f, LineSize);

							BackGroundObject tmpBackGroundObject = new BackGroundObject();
							tmpBackGroundObject.PS = tmpPS;
							tmpBackGroundObject.X = i;
							// Marks the last line of each group of ten (indices 9, 19, ...) as
							// major; the type 1 sweep finds the same lines with
							// (j+1)%LineCountInternal.
							if(j != LineCountInternal - 1)
							{
								tmpBackGroundObject.Y = 0;
							}
							else
							{
								tmpBackGroundObject.Y = 1;
							}
							
							listHeightLines.Add(tmpBackGroundObject);
						}
					}
				}
				
				posX = (float)AManager.instance.ScreenHeight * -0.5f;
				for(int i=0; i<LineCountY; i++)
				{
					posX += posCursor_X;
					
					float posY = (float)AManager.instance.ScreenWidth * -0.5f;
					for(int j=0; j<LineCountX; j++)
					{
						posY += posCursor_X;
						
						// Dots sit where vertical lines cross major lines, with X as the column
						// and Y as the row.
						Vector3 dotPosition = new Vector3(posY, posX, Pf_Line.transform.position.z-100.0f);
						PackedSprite dotPS = (PackedSprite)Instantiate(Pf_Line, dotPosition, Quaternion.identity);
						if(dotPS != null)
						{
							dotPS.transform.parent = GO_BackGround.transform;
							dotPS.SetSize(LineSize, LineSize);

							BackGroundObject tmpBackGroundObject = new BackGroundObject();
							tmpBackGroundObject.PS = dotPS;
							tmpBackGroundObject.X = j;
							tmpBackGroundObject.Y = i;
							
							listDots.Add(tmpBackGroundObject);
							dotPS.gameObject.name = "Dot";
						}
					}
				}

				// Blocks are shifted by half a cell so each one is centred between lines. They use
				// LineCountX+1 columns to cover the edge gaps, and LineSize is taken off their
				// size so the lines stay visible.
				posX = (float)AManager.instance.ScreenHeight * -0.5f - posCursor_X * 0.5f;
				for(int i=0; i<LineCountY; i++)
				{
					posX += posCursor_X;
					
					float posY = (float)AManager.instance.ScreenWidth * -0.5f - posCursor_X * 0.5f;
					for(int j=0; j<LineCountX+1; j++)
					{
						posY += posCursor_X;
						
						Vector3 dotPosition = new Vector3(posY, posX, Pf_Line.transform.position.z-100.0f);
						PackedSprite blockPS = (PackedSprite)Instantiate(Pf_Line, dotPosition, Quaternion.identity);
						if(blockPS != null)
						{
							blockPS.transform.parent = GO_BackGround.transform;
							blockPS.SetSize((posCursor_X)-(LineSize), (posCursor_X)-(LineSize));
							
							BackGroundObjectBlock tmpBackGroundObject = new BackGroundObjectBlock();
							tmpBackGroundObject.PS = blockPS;
							tmpBackGroundObject.X = j;
							tmpBackGroundObject.Y = i;
							tmpBackGroundObject.AnimState = 0;
							tmpBackGroundObject.AnimDeltaTime = 0.0f;
							tmpBackGroundObject.AnimDelayTime = 0.0f;

							listBlocks.Add(tmpBackGroundObject);
							blockPS.gameObject.name = "Blocks";
						}
					}
				}
				
				Pf_Line.gameObject.SetActive(false);
			}

			Reset();
			ResetDots();
			ResetBlock();
		}
	}

	private void Reset()
	{
		AnimationType = -1;
		DeltaTime = 0.0f;
		DeltaTimeStartAnim = 0.0f;

		// Vertical and major lines stay at base colour. Minor lines go transparent and inactive
		// until a sweep turns them on.
		Color resetColor = LineColor;
		resetColor.a = 0.0f;

		if(listWidthLines.Count > 0)
		{
			for(int i=0; i<listWidthLines.Count; i++)
			{
				listWidthLines[i].PS.Color = LineColor;
			}
		}

		if(listHeightLines.Count > 0)
		{
			for(int i=0; i<listHeightLines.Count; i++)
			{
				if(listHeightLines[i].Y == 1)
				{
					listHeightLines[i].PS.Color = LineColor;
					listHeightLines[i].PS.gameObject.SetActive(true);
				}
				else
				{
					listHeightLines[i].PS.Color = resetColor;
					listHeightLines[i].PS.gameObject.SetActive(false);
				}
			}
		}
	}

	private void ResetDots()
	{
		AnimationTypeDots = -1;
		DeltaTimeStartAnimDots = 0.0f;
		
		Color resetColor = DotColor;
		resetColor.a = 0.0f;
		
		if(listDots.Count > 0)
		{
			for(int i=0; i<listDots.Count; i++)
			{
				listDots[i].PS.Color = resetColor;
				listDots[i].PS.gameObject.SetActive(false);
			}
		}
	}

	private void ResetBlock()
	{
		AnimationTypeBlock = -1;
		DeltaTimeStartAnimBlock = 0.0f;
		
		Color resetColor = BlockColor;
		resetColor.a = 0.0f;
		
		if(listBlocks.Count > 0)
		{
			for(int i=0; i<listBlocks.Count; i++)
			{
				listBlocks[i].PS.Color = resetColor;
				listBlocks[i].PS.gameObject.SetActive(false);
				// AnimState 0 makes a block fade in again the next time it is chosen.
				listBlocks[i].AnimState = 0;
			}
		}
	}

	public void SetActiveBGAndLight(bool State)
	{
		PS_BG.gameObject.SetActive(State);
		PS_Light.gameObject.SetActive(State);
	}
	
	public void ShowBackGroundWithLight(Vector3 LightPos, float LightSizeRate, BackGroundLayer TmpBackGroundLayer = BackGroundLayer.Main)
	{
		Init();

		PS_Light.gameObject.SetActive(true);
		LightPos.z = PS_BG.transform.position.z - 100.0f;
		PS_Light.transform.position = LightPos;
		// Light scale is ScreenModifyRate*LightSizeRate*2.
		if(AManager.instance != null) PS_Light.transform.localScale = Vector3.one * AManager.instance.ScreenModifyRate * LightSizeRate * 2.0f;
		
		Show(TmpBackGroundLayer);
	}
	
	public void ShowBackGroundWithoutLight(BackGroundLayer TmpBackGroundLayer = BackGroundLayer.Main)
	{
		Init();
		
		PS_Light.gameObject.SetActive(false);

		Show(TmpBackGroundLayer);
	}

	private void StartAnimation()
	{
		// A running sweep is left alone, so repeated show calls do not restart it.
		if(AnimationType >= 0)
		{
			return;
		}

		while(true)
		{
			// Picks a value from 0 to 2 and rolls again until it differs from the last type, so no
			// sweep plays twice in a row; the first roll is always accepted because
			// LastAnimationType starts at -1.
			AnimationType = Random.Range(0, 3);
			if(AnimationType != LastAnimationType)
			{
				break;
			}
		}

		LastAnimationType = AnimationType;
		DeltaTime = 0.0f;
		
		listMover.Clear();

		// Bands start just above the top line and end once fully below index 0. With 100 lines and
		// a half-width of 10: MinCount -9, MaxCount 109, RangeCount 82.6, and types 0 and 2 place
		// a second band at 191.6 that trails the first.
		float MinCount = -BlingLineCount+1;
		float MaxCount = (float)listHeightLines.Count+BlingLineCount-1;

		float RangeCount = (MaxCount - MinCount) * 0.7f;

		float maker = MaxCount;

		switch(AnimationType)
		{
		case 0:
			listMover.Add(maker);

			maker += RangeCount;
			listMover.Add(maker);

			for(int i=0; i<listHeightLines.Count; i++)
			{
				if(listHeightLines[i].Y != 1)
				{
					listHeightLines[i].PS.gameObject.SetActive(true);
				}
			}
			break;

		case 1:
			// Both positions are equal, but only the first moves until it is removed; the second
			// then makes a separate pass.
			listMover.Add(MaxCount);
			listMover.Add(MaxCount);

			for(int i=0; i<listHeightLines.Count; i++)
			{
				if(listHeightLines[i].Y != 1)
				{
					listHeightLines[i].PS.gameObject.SetActive(true);
				}
			}
			break;

		case 2:
			listMover.Add(maker);

			maker += RangeCount;
			listMover.Add(maker);

			for(int i=0; i<listHeightLines.Count; i++)
			{
				if(listHeightLines[i].Y != 1)
				{
					listHeightLines[i].PS.gameObject.SetActive(true);
				}
			}
			break;
		}
	}

	public void StartAnimationDots()
	{
		if(AnimationTypeDots >= 0)
		{
			return;
		}
		
		AnimationTypeDots = Random.Range(0, 5);
		AnimationStepDots = 0;
		DeltaTimeDots = 0.0f;
		
		for(int i=0; i<listDots.Count; i++)
		{
			listDots[i].PS.gameObject.SetActive(true);
		}
	}
	
	public void StartAnimationBlock()
	{
		if(AnimationTypeBlock >= 0)
		{
			return;
		}

		// Type 0 keeps the random pick order; type 1 reorders the blocks by row.
		AnimationTypeBlock = Random.Range(0, 2);
	
		listAnimBlocks.Clear();

		int forCount = 0;
		// Aims for 10 to 15 percent of all blocks, rounded up: 240 blocks at 0.12 gives 29.
		int CountRange = Mathf.CeilToInt(listBlocks.Count * Random.Range(0.1f, 0.15f));
		while(true)
		{
			forCount++;
			int tmpOriginCount = Random.Range(0, listBlocks.Count);
			for(int i=0; i<listAnimBlocks.Count; i++)
			{
				// Rejects a candidate within Manhattan distance 1 of any chosen block. Distance 0
				// also rules out duplicates, and chosen blocks never share an edge.
				int tmpLinkCount = Mathf.Abs(listBlocks[tmpOriginCount].X-listAnimBlocks[i].X) + Mathf.Abs(listBlocks[tmpOriginCount].Y-listAnimBlocks[i].Y);
				if(tmpLinkCount <= 1)
				{
					tmpOriginCount = -1;
					break;
				}
			}
			
			if(tmpOriginCount >= 0)
			{
				listAnimBlocks.Add(listBlocks[tmpOriginCount]);
			}

			if(listAnimBlocks.Count >= CountRange)
			{
				break;
			}
			else
			{
				// Stops after 100 attempts, so fewer blocks than CountRange may be chosen.
				if(forCount >= 100)
				{
					break;
				}
			}
		}

		if(AnimationTypeBlock == 1)
		{
			for(int i=0; i<listAnimBlocks.Count; i++)
			{
				for(int j=0; j<listAnimBlocks.Count; j++)
				{
					// Swapping over all index pairs whenever a[i].Y > a[j].Y leaves the list in
					// descending Y order, so the top rows appear first.
					if(listAnimBlocks[i].Y > listAnimBlocks[j].Y)
					{
						BackGroundObjectBlock tmpBlock = listAnimBlocks[i];
						listAnimBlocks[i] = listAnimBlocks[j];
						listAnimBlocks[j] = tmpBlock;
					}
				}
			}
		}

		Anim4_BlockAppearTime = 0.25f;
		// Each block fades in over 0.25 s, starting 0.0825 s after the one before; the tenth block
		// (i=9) starts at about 0.74 s. AnimDelayTime keeps the negative offset so the fade-out
		// can reuse it.
		Anim4_BlockAppearIntervalTime = Anim4_BlockAppearTime * 0.33f;

		for(int i=0; i<listAnimBlocks.Count; i++)
		{
			listAnimBlocks[i].AnimState = 0;
			listAnimBlocks[i].AnimDeltaTime = -i * Anim4_BlockAppearIntervalTime;
			listAnimBlocks[i].AnimDelayTime = listAnimBlocks[i].AnimDeltaTime;
			listAnimBlocks[i].PS.gameObject.SetActive(true);
		}
	}
	
	void FixedUpdate()
	{
		// No animation runs before Init, while the grid is hidden, or on a layer other than Main.
		if(!OnInit || !GO_BackGround.activeInHierarchy || !OnAnimation)
		{
			return;
		}

		if(AnimationType >= 0)
		{
			if(AnimationType == 0)
			{
				for(int i=0; i<listMover.Count; i++)
				{
					listMover[i] -= Time.deltaTime * 15.0f;
					// Rounds the band centre up to a whole line index.
					int tmpCount = Mathf.CeilToInt(listMover[i]);
					int Minindex = tmpCount - BlingLineCount;
					int Maxindex = tmpCount + BlingLineCount;
					for(int j = Minindex; j < Maxindex+1; j++)
					{
						Color setColor = LineColor;
						if(j >= 0 && j < listHeightLines.Count)
						{
							// Alpha follows a sine of the distance from the centre. At tmpCount 50
							// and j 45 with a half-width of 10, tmpRate is 0.5 and sin(pi/4) ≈
							// 0.707, so alpha is about 3.5 times base. Edge lines reach 0, which
							// leaves minor lines invisible behind the band.
							float tmpRate = 1.0f - ((float)Mathf.Abs(tmpCount - j) / (float)BlingLineCount);
							float setAlphaRate = Mathf.Sin(tmpRate * 0.5f * Mathf.PI);
							
							setColor.a *= setAlphaRate * BlingLineRate;
							// Major lines never drop below base alpha.
							if(listHeightLines[j].Y == 1 && setColor.a < LineColor.a)
							{
								setColor.a = LineColor.a;
							}
							listHeightLines[j].PS.Color = setColor;
						}
					}

					// The band is finished once its top edge passes below index 0; removing the
					// last band resets the track.
					if(Maxindex < 0)
					{
						listMover.RemoveAt(i);
						if(listMover.Count <= 0)
						{
							Reset();
						}
					}
				}
			}
			else if(AnimationType == 1)
			{
				if(listMover.Count > 0)
				{
					listMover[0] -= Time.deltaTime * 15.0f;
					int tmpCount = Mathf.CeilToInt(listMover[0]);
					int Maxindex = tmpCount + BlingLineCount;

					for(int j = tmpCount; j < Maxindex+1; j++)
					{
						Color setColor = LineColor;
						if(j >= 0 && j < listHeightLines.Count)
						{
							float tmpRate = 1.0f - ((float)Mathf.Abs(tmpCount - j) / (float)BlingLineCount);
							float setAlphaRate = Mathf.Sin(tmpRate * 0.5f * Mathf.PI);

							// The first pass brightens lines and leaves minor lines at base alpha,
							// revealing them. The second pass fades them to 0 behind it while
							// major lines stay at base.
							if(listMover.Count > 1)
							{
								setColor.a = Mathf.Lerp(LineColor.a, LineColor.a * BlingLineRate, setAlphaRate);
							}
							else
							{
								setColor.a = Mathf.Lerp(0.0f, LineColor.a, setAlphaRate);

								if((j+1) % LineCountInternal == 0 && setColor.a < LineColor.a)
								{
									setColor.a = LineColor.a;
								}
							}
							listHeightLines[j].PS.Color = setColor;
						}
					}
					
					if(Maxindex < 0)
					{
						listMover.RemoveAt(0);
						if(listMover.Count <= 0)
						{
							Reset();
						}
					}
				}
				else
				{
					Reset();
				}
			}
			else if(AnimationType == 2)
			{
				for(int i=0; i<listMover.Count; i++)
				{
					listMover[i] -= Time.deltaTime * 15.0f;
					int tmpCount = Mathf.CeilToInt(listMover[i]);
					// A one-sided band twice as wide, brightest at its lower leading edge.
					int BlingLineCountForFull = BlingLineCount * 2;
					int Maxindex = tmpCount + BlingLineCountForFull;
					for(int j = tmpCount; j < Maxindex+1; j++)
					{
						Color setColor = LineColor;
						if(j >= 0 && j < listHeightLines.Count)
						{
							float tmpRate = 1.0f - ((float)Mathf.Abs(tmpCount - j) / (float)BlingLineCountForFull);
							float setAlphaRate = Mathf.Sin(tmpRate * 0.5f * Mathf.PI);
							
							setColor.a *= setAlphaRate * BlingLineRate;
							if(listHeightLines[j].Y == 1 && setColor.a < LineColor.a)
							{
								setColor.a = LineColor.a;
							}
							listHeightLines[j].PS.Color = setColor;
						}
					}
					
					if(Maxindex < 0)
					{
						listMover.RemoveAt(i);
						if(listMover.Count <= 0)
						{
							Reset();
						}
					}
				}
			}
		}
		else
		{
			StartAnimation();
		}

		if(AnimationTypeDots >= 0)
		{
			if(AnimationTypeDots == 0)
			{
				DeltaTimeDots += Time.deltaTime;
				if(AnimationStepDots == 0)
				{
					// Type 0 fades all dots in over 1 s, holds them for 2 s and fades them out
					// over 1 s.
					float duringTime = 1.0f;
					
					float rate = DeltaTimeDots / duringTime;
					if(rate > 1.0f)
					{
						rate = 1.0f;
					}
					
					Color setColor = DotColor;
					setColor.a = Mathf.Lerp(0, DotColor.a, rate);
					
					for(int i=0; i<listDots.Count; i++)
					{
						listDots[i].PS.Color = setColor;
					}
					
					if(rate >= 1.0f)
					{
						AnimationStepDots = 1;
						DeltaTimeDots = 0.0f;
					}
				}
				else if(AnimationStepDots == 1)
				{
					if(DeltaTimeDots >= 2.0f)
					{
						DeltaTimeDots = 0.0f;
						AnimationStepDots = 2;
					}
				}
				else
				{
					float duringTime = 1.0f;
					
					float rate = DeltaTimeDots / duringTime;
					if(rate > 1.0f)
					{
						rate = 1.0f;
					}
					
					Color setColor = DotColor;
					setColor.a = Mathf.Lerp(0.0f, DotColor.a, 1.0f - rate);
					
					for(int i=0; i<listDots.Count; i++)
					{
						listDots[i].PS.Color = setColor;
					}
					
					if(rate >= 1.0f)
					{
						ResetDots();
					}
				}
			}
			else if(AnimationTypeDots == 1)
			{
				DeltaTimeDots += Time.deltaTime;
				if(AnimationStepDots == 0)
				{
					float duringTime = 5.0f;

					float rate = DeltaTimeDots / duringTime;
					if(rate > 1.0f)
					{
						rate = 1.0f;
					}

					// Type 1 steps a row index from LineCountX-1 down to 0 over 5 s. Dots in that
					// row gain alpha at DotColor.a*LineCountX/5 per second, so each row fills in
					// about the 5/19 s the index stays on it.
					float IncreaseRate = DotColor.a / (duringTime / LineCountX);
					int Maxindex = (int)((LineCountX - 1) * (1.0f - rate));
					for(int i=0; i<listDots.Count; i++)
					{
						if(listDots[i].Y == Maxindex)
						{
							Color setColor = listDots[i].PS.Color;
							setColor.a += IncreaseRate * Time.deltaTime;
							if(setColor.a > DotColor.a)
							{
								setColor.a = DotColor.a;
							}
							listDots[i].PS.Color = setColor;
						}
					}
					
					if(rate >= 1.0f)
					{
						AnimationStepDots = 1;
						DeltaTimeDots = 0.0f;
					}
				}
				else if(AnimationStepDots == 1)
				{
					if(DeltaTimeDots >= 2.0f)
					{
						AnimationStepDots = 2;
						DeltaTimeDots = 0.0f;
					}
				}
				else if(AnimationStepDots == 2)
				{
					float duringTime = 5.0f;
					
					float rate = DeltaTimeDots / duringTime;
					if(rate > 1.0f)
					{
						rate = 1.0f;
					}
					
					float IncreaseRate = DotColor.a / (duringTime / LineCountX);
					// The fade-out walks the rows in the same order.
					int Maxindex = (int)((LineCountX - 1) * (1.0f - rate));
					for(int i=0; i<listDots.Count; i++)
					{
						if(listDots[i].Y == Maxindex)
						{
							Color setColor = listDots[i].PS.Color;
							setColor.a -= IncreaseRate * Time.deltaTime;
							if(setColor.a < 0)
							{
								setColor.a = 0;
							}
							listDots[i].PS.Color = setColor;
						}
					}
					
					if(rate >= 1.0f)
					{
						ResetDots();
					}
				}
			}
			else
			{
				// Types 2 to 4 keep the dots transparent for 5 s as a pause.
				DeltaTimeDots += Time.deltaTime;
				if(DeltaTimeDots >= 5.0f)
				{
					ResetDots();
				}
			}
		}
		else
		{
			// Counts the 1 s idle wait; ResetDots zeroes it.
			DeltaTimeStartAnimDots += Time.deltaTime;
			if(DeltaTimeStartAnimDots >= 1.0f)
			{
				StartAnimationDots();
			}
		}

		if(AnimationTypeBlock >= 0)
		{
			if(listAnimBlocks.Count > 0)
			{
				bool OnIncreaseCheck = true;
				for(int i=0; i<listAnimBlocks.Count; i++)
				{
					if(listAnimBlocks[i].AnimState != 1)
					{
						OnIncreaseCheck = false;
						break;
					}
				}
				
				// Once every chosen block is fully shown, the blocks wait 2 s on DeltaTime and
				// then all switch to fading out. Each keeps its original start offset, so they
				// disappear in the same staggered order.
				if(OnIncreaseCheck)
				{
					DeltaTime += Time.deltaTime;
					if(DeltaTime >= 2.0f)
					{
						for(int i=0; i<listAnimBlocks.Count; i++)
						{
							listAnimBlocks[i].AnimState = 2;
							listAnimBlocks[i].AnimDeltaTime = listAnimBlocks[i].AnimDelayTime;
						}
					}
				}
				
				// Removes one finished block per pass and rescans, because RemoveAt shifts the
				// indices.
				while(true)
				{
					bool OnCheckEnd = true;
					for(int i=0; i<listAnimBlocks.Count; i++)
					{
						if(listAnimBlocks[i].AnimState > 2)
						{
							OnCheckEnd = false;
							listAnimBlocks.RemoveAt(i);
							break;
						}
					}
					
					if(OnCheckEnd)
					{
						break;
					}
				}
				
				Color setColor = BlockColor;

				for(int i=0; i<listAnimBlocks.Count; i++)
				{
					if(listAnimBlocks[i].AnimState == 0)
					{
						listAnimBlocks[i].AnimDeltaTime += Time.deltaTime;
						if(listAnimBlocks[i].AnimDeltaTime >= 0)
						{
							float rate = listAnimBlocks[i].AnimDeltaTime / Anim4_BlockAppearTime;
							if(rate > 1.0f)
							{
								rate = 1.0f;
							}
							
							setColor.a = Mathf.Lerp(0, BlockColor.a, rate);
							listAnimBlocks[i].PS.Color = setColor;
							
							if(rate >= 1.0f)
							{
								listAnimBlocks[i].AnimState = 1;
								listAnimBlocks[i].AnimDeltaTime = 0.0f;
							}
						}
					}
					else if(listAnimBlocks[i].AnimState == 1)
					{
						// Fully shown blocks keep their colour during the hold.
						continue;
					}
					else if(listAnimBlocks[i].AnimState == 2)
					{
						listAnimBlocks[i].AnimDeltaTime += Time.deltaTime;
						if(listAnimBlocks[i].AnimDeltaTime >= 0)
						{
							float rate = listAnimBlocks[i].AnimDeltaTime / Anim4_BlockAppearTime;
							if(rate > 1.0f)
							{
								rate = 1.0f;
							}
							
							setColor.a = Mathf.Lerp(0, BlockColor.a, 1.0f - rate);
							listAnimBlocks[i].PS.Color = setColor;
							
							if(rate >= 1.0f)
							{
								listAnimBlocks[i].AnimState = 3;
								listAnimBlocks[i].AnimDeltaTime = 0.0f;
							}
						}
					}
				}
			}
			else
			{
				// An empty list means every block has faded out, so the track goes idle.
				ResetBlock();
			}
		}
		else
		{
			DeltaTimeStartAnimBlock += Time.deltaTime;
			if(DeltaTimeStartAnimBlock >= 1.0f)
			{
				StartAnimationBlock();
			}
		}
	}
	
	public void ResetAll()
	{
		Reset();
		ResetDots();
		ResetBlock();
	}

	private void Show(BackGroundLayer TmpBackGroundLayer)
	{
		// Animations reset only when turning on from hidden; showing again while visible lets
		// running animations continue.
		if(!GO_BackGround.activeInHierarchy)
		{
			ResetAll();
			GO_BackGround.SetActive(true);
		}

		// A field still at its default value of 0 always triggers the layer copy.
		if(backgroundLayer == 0 || backgroundLayer != TmpBackGroundLayer)
		{
			if(TmpBackGroundLayer == BackGroundLayer.Main)
			{
				Supporter.CopyLayer(layermask_Main, GO_BackGround);
			}
			else
			{
				Supporter.CopyLayer(layermask_Loading, GO_BackGround);
			}
		}
		backgroundLayer = TmpBackGroundLayer;

		// On non-Main layers FixedUpdate returns early, so animations freeze in their current
		// state.
		OnAnimation = false;
		if(TmpBackGroundLayer == BackGroundLayer.Main)
		{
			OnAnimation = true;
			StartAnimation();
			StartAnimationDots();
			StartAnimationBlock();
		}
	}

	public void Hide()
	{
		// Deactivating the grid also stops animation, through the activeInHierarchy check in
		// FixedUpdate.
		GO_BackGround.SetActive(false);
	}
}

/// <summary>
/// Pairs a sprite with grid coordinates. For dots and blocks X and Y are column and row; for
/// vertical lines X is the column; for horizontal lines X is the major-cell index and Y marks a
/// major line.
/// </summary>
public class BackGroundObject
{
	public PackedSprite PS;
	public int X;
	public int Y;
}
