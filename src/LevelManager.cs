/*
 * Builds an endless track from pooled block objects, placed three side by side per row ahead of
 * the player and recycled once passed. A fixed table holds up to ten copies per block id.
 * PrecacheLevel fills that table in a coroutine while a loading slider moves, and StartGame then
 * resets state and begins the first row. Update then adds one block per frame until the newest row
 * reaches horizonDist past the player, shifts rows sideways to follow the player's x, retires the
 * oldest block, and shows a level message when a queued boundary is crossed. Awake must run before
 * Reset or StartGame, because it creates the lists they use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public PlayerControl player;
    public GameObject ActiveSectionContainer;
    public GameObject DisableSectionContainer;

    /// <summary>
    /// Static, so the one bank found in Awake is shared and passed to every power-up spawn and
    /// reset call.
    /// </summary>
    public static PowerUpsBank powerUpsBank;

    /// <summary>
    /// Slot stride of the pool: block id n owns slots n*10 to n*10+9, so the 10000-entry table
    /// covers ids 0 to 999.
    /// </summary>
    private const int EACH_SECTION__MAX_COPIES = 10;
    /// <summary>
    /// Copies createBlocks preloads per id, slots n*10 to n*10+5; the remaining slots are filled on
    /// demand.
    /// </summary>
    private int EACH_SECTION_COPIES = 6;

    const int BLOCK_TABLE_SIZE = 10000;
    const int SECTION_IN_ROW = 3; //for vr mode
    /// <summary>
    /// Empty-plane ids are offset by level: level 2 uses id 992, slots 9920 to 9929.
    /// </summary>
    const int EMPTY_PLANE_ID = 990; 

    private AntiHackInt totalDistance = new AntiHackInt();

    /// <summary>
    /// Stored as a whole number that is rounded up, so setting 12.1 stores 13.
    /// </summary>
    public float TotalDistance {
        get {
            return totalDistance.p_value;
        }
        set {
            totalDistance.p_value = Mathf.CeilToInt(value);
        }
    }

    private ColorManager colorManager;

    public int startSectionIndex = 0;
    public int[] tilingInEachLevel;
    public float horizonDist = 300;

    private LevelSection[] levelSections;
    private int currentSection = 0;
    /// <summary>
    /// Indexed by block id times ten plus copy number; null means that copy has not been
    /// instantiated.
    /// </summary>
    private GameObject[] blocks = new GameObject[BLOCK_TABLE_SIZE];

    public Slider loadingSlider;
    /// <summary>
    /// True while a level loads; Update returns early, so nothing is generated or removed until
    /// StartGame clears it.
    /// </summary>
    private bool blockUpdate = false;
    private float lastPos = 0;

    /// <summary>
    /// Creating the lists and finding the levels in Awake lets Reset and StartGame run when another
    /// object's Start calls them.
    /// </summary>
    private void Awake() {
        powerUpsBank = FindObjectOfType<PowerUpsBank>();
        nextLVLZpositions = new List<float>();

        // LevelInfo children in hierarchy order; currentLVL indexes this array.
        Levels = GetComponentsInChildren<LevelInfo>();
        activeBlocks = new List<GameObject>();

        lastBlockRowZPos = 0;
        currentLVL = 0;
    }

    // Use this for initialization
    void Start() {
        colorManager = GetComponent<ColorManager>();

        // Fog ends at horizonDist, the same distance Update uses to decide when to add rows.
        RenderSettings.fogEndDistance = horizonDist;
    }

    public void SetQuality() {
    }

    #region Cock
    /// <summary>
    /// -1 matches no level index, so the first PrecacheLevel call always loads.
    /// </summary>
    int currentCashedLevel = -1;

    /// <summary>
    /// A level that is already cached starts at once with StartGame(true); otherwise the pool is
    /// destroyed and rebuilt in a coroutine that later calls StartGame(false).
    /// </summary>
    public void PrecacheLevel(GameManager gameManager) {
        if (currentLVL != currentCashedLevel) {
            blockUpdate = true;

            loadingSlider.value = 0;
            clearBlocks();
            StartCoroutine(createBlocks(gameManager));

            gameManager.ShowLoadingScreen();

            // Recorded before loading finishes, so a second call during loading starts the game
            // instead of loading again.
            currentCashedLevel = currentLVL;
        } else { gameManager.StartGame(true); }
    }


    /// <summary>
    /// Preloads copies of each prefab the current level uses, inactive under
    /// DisableSectionContainer, filling only empty slots; a prefab with id 3 fills slots 30 to 35.
    /// </summary>
    IEnumerator createBlocks(GameManager gameManager) {
        float timer = 0;

        //preallocating blocks
        yield return new WaitForSeconds(.5f);

        for (int loopIterator = 0; loopIterator < Levels[currentLVL].prefabsUsedInLevel.Length; loopIterator++) {
            int blockID = Levels[currentLVL].prefabsUsedInLevel[loopIterator].GetComponent<BlockDetails>().id;

            for (int sectionIterator = EACH_SECTION__MAX_COPIES * blockID; sectionIterator < (EACH_SECTION__MAX_COPIES * blockID + EACH_SECTION_COPIES); sectionIterator++) {
                if (blocks[sectionIterator] == null) {
                    blocks[sectionIterator] = Instantiate(Levels[currentLVL].prefabsUsedInLevel[loopIterator]);
                    blocks[sectionIterator].SetActive(false);
                    blocks[sectionIterator].transform.SetParent(DisableSectionContainer.transform);
                }
            }

            // Fraction done before this prefab: with four prefabs the slider shows 0, 0.25, 0.5
            // and 0.75, then 1 after the loop.
            var progress = (float)loopIterator / (float)Levels[currentLVL].prefabsUsedInLevel.Length;
            loadingSlider.value = progress;

            // Waits at least one frame per prefab, until frame time accumulated since the
            // half-second wait reaches progress; with four prefabs the last wait ends after about
            // 0.75 s.
            do {
                timer += Time.deltaTime;
                yield return null;
            } while (timer < progress);
        }



        loadingSlider.value = 1f;
        yield return null;
        gameManager.StartGame(false);
    }

   

    /// <summary>
    /// Reset runs first, so active blocks have power-ups and obstacles reset and leave activeBlocks
    /// before every pooled object is destroyed.
    /// </summary>
    private void clearBlocks() {
        Reset();
        for (int i = 0; i < blocks.Length; i++) {
            if (blocks[i] != null) {
                Destroy(blocks[i]);
                blocks[i] = null;
            }
        }
    }

    private void destroyAllBlocks() {
        for (int i = 0; i < blocks.Length; i++) {
            if (blocks[i] != null) {
                Destroy(blocks[i]);
                blocks[i] = null;
            }
        }
    }
    #endregion


    #region Manage Levels

    /// <summary>
    /// Returns generation to the start of the current level: distance zero, every level's sections
    /// reset, active blocks back in the pool.
    /// </summary>
    public void Reset() {
        lastBlockRowZPos = 0;
        currentSection = 0;
        TotalDistance = 0;

        resetLevels();

        deactiveteActiveBlocks();

        // Here levelSections still holds the last level reset in resetLevels; it is reassigned to
        // the current level on the next line, and StartGame sets the index again.
        SetCurrentSectionIndex(startSectionIndex);
        levelSections = Levels[currentLVL].GetComponentsInChildren<LevelSection>();
    }


    private void resetLevels() {
        for (int i = 0; i < Levels.Length; i++)
            resetLevel(Levels[i]);
    }

    /// <summary>
    /// Overwrites the levelSections field as a side effect, so callers reassign it afterwards.
    /// </summary>
    private void resetLevel(LevelInfo level) {
        levelSections = level.GetComponentsInChildren<LevelSection>();
        if (levelSections != null) {
            for (int i = 0; i < levelSections.Length; i++) {
                levelSections[i].Reset();
            }
        }
    }

    /// <summary>
    /// Stays on the last level if already there, and queues the far edge of the newest active block
    /// as the z where the level message appears; needs at least one active block.
    /// </summary>
    public void NextLVL() {
        currentLVL++;
        if (currentLVL > Levels.Length - 1) {
            currentLVL--;
        }

        levelSections = Levels[currentLVL].GetComponentsInChildren<LevelSection>();
        SetCurrentSectionIndex(startSectionIndex);

        nextLVLZpositions.Add(activeBlocks[activeBlocks.Count - 1].transform.position.z + activeBlocks[activeBlocks.Count - 1].GetComponent<BlockDetails>().GetLength() / 2.0f);
    }

    /// <summary>
    /// Affects rows started after this call; blocks already placed stay.
    /// </summary>
    public void ChooseLevel(int index) {
        currentLVL = index;

        levelSections = Levels[currentLVL].GetComponentsInChildren<LevelSection>();
        SetCurrentSectionIndex(startSectionIndex);
    }

    private void repeatCurrentLevel() {
        SetCurrentSectionIndex(startSectionIndex);
    }
    #endregion

    #region Game Generation

    /// <summary>
    /// Reset empties the track, then GenerateBlocks places the first block and leaves generating
    /// true so Update finishes the row; clearing blockUpdate last lets Update run.
    /// </summary>
    public void StartGame() {
        Reset();

        // Counted down once per finished row in GenerateBlocks.
        rowsToNextLvl = levelSections.Length + 1;
        colorManager.changeSkyboxColor(Levels[currentLVL].skyboxColor);

        SetCurrentSectionIndex(startSectionIndex);
        GenerateBlocks();

        blockUpdate = false;
    }

    /// <summary>
    /// Copies past the six made by createBlocks are created here on demand, so an id can reach ten
    /// live copies.
    /// </summary>
    private GameObject FindFirstDisactivSection(int id) {
        // Looks only in this id's ten slots. An empty slot gets a new copy from the current
        // level's prefabs; otherwise the first inactive copy is reused. Returns null when all ten
        // are in use, or when the slot is empty and the current level has no prefab of this id.
        for (int loopIterator = id * EACH_SECTION__MAX_COPIES; loopIterator < (id + 1) * EACH_SECTION__MAX_COPIES; loopIterator++) {
            if (blocks[loopIterator] == null) {
                GameObject prefab = null;
                foreach (GameObject go in Levels[currentLVL].prefabsUsedInLevel) {
                    if (go.GetComponent<BlockDetails>().id == id) {
                        prefab = go;
                        break;
                    }
                }
                if (prefab == null) {
                    Debug.LogError("No prefab with id !" + id);
                    return null;
                }
                blocks[loopIterator] = Instantiate(prefab);
                blocks[loopIterator].SetActive(false);
                blocks[loopIterator].transform.SetParent(DisableSectionContainer.transform);
                return blocks[loopIterator];
            } else if (!blocks[loopIterator].activeInHierarchy) {
                return blocks[loopIterator];
            }
        }
        return null;
    }


    private int rowsToNextLvl = 0;
    private int rowsInFollowingLevel = 0;
    /// <summary>
    /// Far z edge of the last finished row; each new row is centred half a block length beyond it.
    /// </summary>
    private float lastBlockRowZPos = 0;
    /// <summary>
    /// Rows of three, each left to right, oldest first; repositioning, deletion and empty planes
    /// rely on this order.
    /// </summary>
    private List<GameObject> activeBlocks;

    /// <summary>
    /// Reads the fields block and levelSection. With block width 10 and player x 4, indices -1, 0
    /// and 1 give x values -6, 4 and 14, which GetNextBlockPosition turns into the final position.
    /// </summary>
    private GameObject setBlockPosition(int loopIterator) {
        float blockXPos = posToGenerate.x + (loopIterator) * levelSection.GetBlockWidth();
        float blockZPos = lastBlockRowZPos + levelSection.GetBlockLength() / 2.0f;
        block.transform.position = levelSection.GetNextBlockPosition(blockXPos, blockZPos);

        return block;
    }
    bool generating = false;
    LevelSection levelSection;
    int nextBlockID;
    GameObject block;
    /// <summary>
    /// Index of the next block in the current row: -1 at row start, and the row ends once it passes
    /// 1.
    /// </summary>
    int counter = 0;
    Vector3 posToGenerate;
    LevelInfo[] Levels;
    int currentLVL = 0;

    /// <summary>
    /// Z positions of level boundaries in the order queued; the front entry is removed once the
    /// player passes it.
    /// </summary>
    private List<float> nextLVLZpositions;


    /// <summary>
    /// One block per call, so a row takes three calls: counter runs -1, 0, 1, reaches 2 after the
    /// third, and the row is closed.
    /// </summary>
    private void GenerateBlocks() {
        #region generate row
        if (!generating) {
            startGeneratingNewRow();
        }
        generateBlock();
        counter++;
        #endregion 

        if (counter > 1) {
            generating = false;
        }

        if (!generating) {
            // The next row starts where this block ends: a block at z 50 with length 20 gives 60.
            lastBlockRowZPos = activeBlocks[activeBlocks.Count - 1].transform.position.z + activeBlocks[activeBlocks.Count - 1].GetComponent<BlockDetails>().GetLength() / 2.0f;
            rowsToNextLvl--;

            checkSectionStataus(levelSection);
        }
    }

    /// <summary>
    /// Start generating blocks row
    /// </summary> 
    private void startGeneratingNewRow() {
        levelSection = levelSections[currentSection];
        levelSection.StartNewBlockRow(1f);

        // Uses the x of the second-newest active block, or 0 with fewer than two, and passes it to
        // SetTiling with the player's x and this level's tiling count.
        float lastPos = 0;
        if (activeBlocks.Count > 1) {
            var pos = activeBlocks[activeBlocks.Count - 2].transform.position;
            lastPos = pos.x;
        } else { lastPos = 0; }
        levelSection.SetTiling(tilingInEachLevel[currentLVL], lastPos, player.transform.position.x);
        nextBlockID = levelSection.GetBlockID();
        counter = -1;
        // Only the x of this copy is read, in setBlockPosition.
        posToGenerate = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
        generating = true;
    }

    /// <summary>
    /// With no free copy nothing is placed, but GenerateBlocks still advances counter, so that row
    /// ends with fewer than three blocks.
    /// </summary>
    private void generateBlock() {
        block = FindFirstDisactivSection(nextBlockID);

        if (block != null) {
            block = setBlockPosition(counter);
            activateSection(block);

            if (levelSection.PowerUpSpawner != null) {
                levelSection.PowerUpSpawner.SpawnPowerUp(block, powerUpsBank);
            }
        }
    }

    /// <summary>
    /// Activate Block and place them where they belong
    /// </summary>
    /// <param name="sectionToActivate"></param>
    private void activateSection(GameObject sectionToActivate) {
        sectionToActivate.SetActive(true);
        sectionToActivate.transform.SetParent(ActiveSectionContainer.transform);
        activeBlocks.Add(sectionToActivate);
    }
    /// <summary>
    /// Inserts at an index instead of appending, so PrepareLevelToGameContinue and
    /// PrepareEmptyPlane keep the row order.
    /// </summary>
    private void activateSection(GameObject sectionToActivate, int index) {
        sectionToActivate.SetActive(true);
        sectionToActivate.transform.SetParent(ActiveSectionContainer.transform);
        activeBlocks.Insert(index, sectionToActivate);
    }
    /// <summary>
    /// Only once the section reports completion: after the last section the index returns to
    /// startSectionIndex, otherwise it moves on by one; the finished section is reset for reuse.
    /// </summary>
    private void checkSectionStataus(LevelSection levelSection) {
        if (levelSection.IsCompleted()) {
            if (isLevelComplete()) {
                repeatCurrentLevel();
                SetCurrentSectionIndex(startSectionIndex);
            } else {
                SetCurrentSectionIndex(currentSection + 1);
            }
            levelSection.Reset();
        }
    }

    private bool isLevelComplete() {
        return currentSection == levelSections.Length - 1;
    }

    /// <summary>
    /// Indices at or above the section count are ignored, leaving currentSection unchanged.
    /// </summary>
    private void SetCurrentSectionIndex(int idx) {
        if (idx < levelSections.Length)
            currentSection = idx;
    }
    #endregion

   /// <summary>
   /// Lists every third active block, counting down from the newest, in the debug text when debug
   /// mode is on.
   /// </summary>
   private void DEBUG() {
        if (GameManager.DEBUG_MODE) {
            Text list = MyDebug.GetLevelSectionNamesHandler();
            list.text = string.Empty;

            if (activeBlocks != null) {
                for (int i = activeBlocks.Count - 1; i > 0; i = i - 3) {
                    list.text += activeBlocks[i].name + "\n";
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (blockUpdate)
            return;

        DEBUG();

        checkActiveBlockPosition();

        #region Make New Block Row
        if (activeBlocks.Count > 0) {
            var activeBlockRowPos = activeBlocks[activeBlocks.Count - 1].transform.position.z + activeBlocks[activeBlocks.Count - 1].GetComponent<BlockDetails>().GetLength() / 2.0f;
            // Adds blocks while the newest row's far edge is within horizonDist of the player, and
            // always while a row is half built.
            if (activeBlockRowPos < horizonDist + player.transform.position.z || generating) {
                GenerateBlocks();
            }
            // Removes at most one block per frame, so a passed row of three leaves over three
            // frames.
            tryDeleteSections();
        }
        #endregion
        if (isNewLVL() == true) {
            changeSkyboxColor();
            levelMessage();
        }
    }



    /// <summary>
    /// While generating, or when Count is not a multiple of three, every row gets direction 0.
    /// </summary>
    private void checkActiveBlockPosition() {
        for (int i = 0; i < activeBlocks.Count/SECTION_IN_ROW; i++) {
            var dir = setDirectionForReposition(i);
            if (dir != 0)
                blockReposition(dir, i);
        }
    }

    /// <summary>
    /// Tests the row's middle block, index 1 + 3 × row. The (int) cast applies to GetWidth before
    /// the division by 2, so width 15 gives 7. Returns 1 past the right edge, -1 past the left,
    /// else 0.
    /// </summary>
    private int setDirectionForReposition(int whichRow) { 
        if (activeBlocks.Count%SECTION_IN_ROW == 0 && activeBlocks.Count >= SECTION_IN_ROW && !generating) {
            GameObject s = activeBlocks[1 + whichRow*SECTION_IN_ROW];
            if (player.transform.position.x > s.transform.position.x + (int)s.GetComponent<BlockDetails>().GetWidth() / 2)
                return 1;
            else if (player.transform.position.x < s.transform.position.x - (int)s.GetComponent<BlockDetails>().GetWidth() / 2)
                return -1;
        }
       return 0;
    }

    /// <summary>
    /// Moves the block on the far side to the near side, three widths away, and rotates the entries
    /// to keep left-to-right order. Width 10 at x -10, 0, 10 with direction 1: the block at -10
    /// moves to 20, giving 0, 10, 20.
    /// </summary>
    private void blockReposition(int direction, int whichRow) {
        if (direction == 0)
            return;

        GameObject frontObj;
        int start = whichRow * SECTION_IN_ROW;
        int end = (SECTION_IN_ROW-1)  + start;
        if (direction == 1) {
            frontObj = activeBlocks[start];
            for (int i = start; i < end; i++) {
               activeBlocks[i] = activeBlocks[i + 1];
            } 
           activeBlocks[end] = frontObj;
        } else {
            frontObj = activeBlocks[end];
            for (int i = end; i > start; i--) {
                activeBlocks[i] = activeBlocks[i - 1];
            } 
            activeBlocks[start] = frontObj;
        }

        // The spacing is right only if every block in the row has this width.
        Vector3 distance = new Vector3(direction * SECTION_IN_ROW * frontObj.GetComponent<BlockDetails>().GetWidth(), 0,0);


        float posX = frontObj.transform.position.x + distance.x;
        frontObj.transform.position = new Vector3(posX, frontObj.transform.position.y, frontObj.transform.position.z);
    }

    private void moveObjectsInActiveBlockList(int from, int to, GameObject addAtEnd) {
        int sign = 0;
        if (from > to)
            sign = -1;
        else
            sign = 1;

        for (int i = from; i < to; i+=sign)
            activeBlocks[i] = activeBlocks[i + sign];

        activeBlocks[to+sign] = addAtEnd;
    }

    private void tryDeleteSections() {
        // Checks only the oldest block's far z edge; the caller ensures the list is not empty.
        if (player.transform.position.z > activeBlocks[0].transform.position.z + activeBlocks[0].GetComponent<BlockDetails>().GetLength() / 2.0f) {
            resetAndDeactivateSection(activeBlocks[0]);
        }
    }

    /// <summary>
    /// Power-ups are reset and obstacles hidden before the block is deactivated and removed from
    /// activeBlocks.
    /// </summary>
    private void resetAndDeactivateSection(GameObject block) {
        PowerupSpawner.Reset(block, powerUpsBank);
        deactivateObstaclesInSection(block);
        deactivingSection(block);
    }

    private void deactivateObstaclesInSection(GameObject deletingSection) {
        var om = deletingSection.GetComponentInChildren<ObstacleManager>();
        if (om != null)
            om.DisableAllObstacle();
    }

    private void deactivingSection(GameObject sectionToDeactiving) {
        sectionToDeactiving.SetActive(false);
        sectionToDeactiving.transform.SetParent(DisableSectionContainer.transform);
        activeBlocks.Remove(sectionToDeactiving);
    }

    /// <summary>
    /// The list is cleared after the loop, so indices stay valid while each block goes back to the
    /// pool.
    /// </summary>
    private void deactiveteActiveBlocks() {
        for (int i=0; i < activeBlocks.Count; i++) {
            PowerupSpawner.Reset(activeBlocks[i], powerUpsBank);
            activeBlocks[i].transform.SetParent(DisableSectionContainer.transform);
            
            deactivateObstaclesInSection(activeBlocks[i]);
            activeBlocks[i].SetActive(false);
        }
        activeBlocks.Clear();
    }

    #region message next level
    private bool isNewLVL() {
        if (nextLVLZpositions.Count > 0) {
            if (player.transform.position.z > nextLVLZpositions[0]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both this and changeSkyboxColor use currentLVL at the moment the boundary is crossed;
    /// removing the front entry makes each boundary fire once.
    /// </summary>
    private void levelMessage() {
        GameManager.ShowInfo("等级 " + currentLVL.ToString(), 2f, 0.3f);
        nextLVLZpositions.RemoveAt(0);
    }

    private void changeSkyboxColor() {
        colorManager.changeSkyboxColor(Levels[currentLVL].skyboxColor);
    }
    #endregion

    #region Backup and continue
    /// <summary>
    /// Distance back to the near edge of the oldest block, plus 1000, on z only: block at z 100
    /// with length 20, player at z 130 gives (0, 0, 1040).
    /// </summary>
    public Vector3 GetDistanceToMovePlayerBack() {
        float zPosOfLastBlock = activeBlocks[0].transform.position.z - activeBlocks[0].GetComponent<BlockDetails>().GetLength() / 2.0f;
        float distanceToMovePlayer = player.transform.position.z - zPosOfLastBlock;
        distanceToMovePlayer += 1000;
        return new Vector3(0, 0, distanceToMovePlayer);
    }

    /// <summary>
    /// Swaps each active block for another pooled copy of the same id at the same spot. Inserting
    /// at i pushes the old block to i + 1 and deactivating it removes it, so length and order hold;
    /// blocks without a free copy stay.
    /// </summary>
    public void PrepareLevelToGameContinue() {

        
        List<GameObject> blocksToDelete = new List<GameObject>();
        for (int i = 0; i < activeBlocks.Count; i++) {
            BlockDetails bd = activeBlocks[i].GetComponent<BlockDetails>();
            GameObject newBlock = FindFirstDisactivSection(bd.id);
            if (newBlock != null) {
                newBlock.transform.position = activeBlocks[i].transform.position;
                activateSection(newBlock, i);
                resetAndDeactivateSection(bd.gameObject);
                if (levelSection.PowerUpSpawner != null) {
                    levelSection.PowerUpSpawner.SpawnPowerUp(newBlock, powerUpsBank);
                }
            }
        }
    }
    #endregion


    #region Empty Plane
    /// <summary>
    /// Puts three empty planes for this level behind the oldest block, at the player's x minus, at
    /// and plus one width, and inserts them at 0 to 2 as the first row; a block at z 100 with
    /// length 20 and planes of length 10 puts them at z 85.
    /// </summary>
    public void PrepareEmptyPlane() {
        BlockDetails bd = activeBlocks[0].GetComponent<BlockDetails>();


        int size = 1;
        for (int i = -size; i <= size; i++) {
            GameObject emptyPlane = FindFirstDisactivSection(EMPTY_PLANE_ID + currentLVL);
            var start_xPos = player.transform.position.x + i * emptyPlane.GetComponent<BlockDetails>().GetWidth();
            var start_position = new Vector3(start_xPos, 0, bd.transform.position.z - bd.GetLength()/2.0f - emptyPlane.GetComponent<BlockDetails>().GetLength() /2.0f);
            emptyPlane.transform.position = start_position;
            activateSection(emptyPlane, i+size);
        }
    }
    #endregion
}
