/*
 * Builds a random tile-grid dungeon. Generate marks a one-cell BORDER ring and places a 5x5 walled
 * start room around the start cell. It then keeps popping a random candidate doorway cell and
 * tries to grow a room or a straight hallway from it in one of four directions. Each successful
 * build turns its entry cell into a DOOR and pushes new candidate cells on its own walls into
 * possibleDoorway, so the layout spreads outward until candidates run out or 1000 pops have been
 * made. The fields carry state between these calls: currentPoint is the cell the next build starts
 * from, and lastTileAdded is the floor cell the latest build recorded, which finally receives the
 * exit stairs. After layout, GenerateContent scatters treasure and then creatures onto floor tiles
 * of rooms and hallways, skipping tiles next to doors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DungeonGenerator
{
    /// <summary>
    /// Holds the working state of one generation run in fields, so Generate reinitialises them
    /// before building and the private builders read and update them in turn.
    /// </summary>
    public class DungeonGenerator
    {
        /// <summary>
        /// One generator serves every random choice: direction order, room or hallway, sizes, which
        /// candidate to pop and where content goes.
        /// </summary>
        private Random rand = new Random();
        private Dungeon dungeon;
        /// <summary>
        /// Cell (row, column) that the next BuildRoom or BuildHallway grows from; Generate sets it
        /// to the start cell for the first room and then to each popped candidate.
        /// </summary>
        private Pair<int, int> currentPoint = new Pair<int, int>(0, 0);
        /// <summary>
        /// Floor cell recorded by the latest successful build; whatever it holds when layout ends
        /// becomes the exit stairs. It is updated in place through ChangePair rather than replaced.
        /// </summary>
        private Pair<int, int> lastTileAdded = new Pair<int, int>(0, 0);
        private bool isFirstLevel;
        private bool isGoingDown;
        /// <summary>
        /// Holds the numbers 0 to width*height-1, one per cell, rebuilt on each Generate call.
        /// </summary>
        private List<int> tilesNumberList;
        /// <summary>
        /// Row-major numbers of the cells at least three cells from every edge; the random start
        /// cell is drawn from these so the 5x5 start room fits inside the border ring.
        /// </summary>
        private List<int> tilesNumberWithoutBorderList;
        /// <summary>
        /// Wall or end cells from which a later build may start; the builders fill it,
        /// GetNextCurrentPoint drains it at random, and the main loop runs while it is non-empty.
        /// </summary>
        private List<Pair<int, int>> possibleDoorway = new List<Pair<int, int>>();
        /// <summary>
        /// Untried directions for GetNextTileDirection, with 0 = lower row, 1 = higher column, 2 =
        /// higher row and 3 = lower column; entries are removed as they are tried.
        /// </summary>
        private List<int> nextTileDirectionsList;

        /// <summary>
        /// Runs one full generation and returns the new Dungeon. The start cell is chosen and
        /// marked before the border ring is drawn; then come the first room, the growth loop, the
        /// exit stairs and the content, in that order. lastTileAdded is not reset here because
        /// BuildFirstRoom overwrites it before anything reads it.
        /// </summary>
        public Dungeon Generate(int width, int height, bool isFirstLevel, bool isGoingDown, int nbTreasure)
        {
            // Kept in fields because BuildFirstRoom re-marks the start cell's type from these
            // flags.
            this.isFirstLevel = isFirstLevel;
            this.isGoingDown = isGoingDown;

            // Init the next tile direction list
            InitNextTileDirection();

            // Create the dangeon
            dungeon = new Dungeon(width, height);
            // The map is indexed [row, column] throughout; the builders compare row indexes with
            // dungeon.Height and column indexes with dungeon.Width.
            var map = dungeon.Map;

            // Init all the list we need
            possibleDoorway.Clear();
            // Both lists are rebuilt from this map's size on every call.
            InitTileNumberList(width * height);
            // Must run after the Dungeon is created because it reads the map's dimensions.
            InitTileNumberWithoutBorderList(map);

            // GENERATE THE FIRST ROOM

            // Choose the starting tile
            if (isFirstLevel || tilesNumberWithoutBorderList.Count < 1)
            {
                // EZ - Set it at the top left corner of the map
                map[3, 3].TileType = Tile.TILE_TYPE.START;
                // Fixed start at (3,3) on the first level, or when the map has fewer than seven
                // rows or columns and so no cell qualifies; the 5x5 start room then spans rows and
                // columns 1 to 5.
                dungeon.StartingPoint.First = 3;
                dungeon.StartingPoint.Second = 3;
            }
            else
            {
                // Else just choose a random tile
                int index = rand.Next(0, tilesNumberWithoutBorderList.Count);
                // The row-major number is turned back into a row and column by the dungeon's
                // helpers. Example on a 20x20 map: candidates lie in rows and columns 3 to 16, so
                // the start room's plus-or-minus-2 footprint stays within 1 to 18 and never
                // touches the border at 0 and 19.
                int indexRow = dungeon.GetRowFromPosition(tilesNumberWithoutBorderList[index]);
                int indexColumn = dungeon.GetColumnFromPosition(tilesNumberWithoutBorderList[index]);
                // Not the first level, so arrival is by stairs; the exit placed at the end uses
                // the other stair type.
                map[indexRow, indexColumn].TileType = (isGoingDown) ? Tile.TILE_TYPE.STAIRSDOWN : Tile.TILE_TYPE.STAIRSUP;

                dungeon.StartingPoint.First = indexRow;
                dungeon.StartingPoint.Second = indexColumn;
            }

            // Tout les bords du map deviennent des bordures de la taille d'une tuile
            for (int i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    // Outermost rows and columns become BORDER. Every footprint test accepts only
                    // NOTHING or WALL, so later rooms and hallways can never overwrite this ring.
                    // Because the start cell sits at least three cells in, the ring cannot cover
                    // it.
                    if (i == 0 || i == map.GetLength(0) - 1 || j == 0 || j == map.GetLength(1) - 1)
                    {
                        map[i, j].TileType = Tile.TILE_TYPE.BORDER;
                    }
                }
            }
            
            
            // BuildFirstRoom centres the start room on this cell.
            currentPoint = new Pair<int, int>(dungeon.StartingPoint);
            BuildFirstRoom();

            int nbOfRoomGenerated = 0;
            int count;
            // Runs while candidates remain, capped at 1000 pops. Each pass consumes one candidate
            // whether or not anything is built there, so growth continues only while builds keep
            // adding new candidates.
            for (count = 0; possibleDoorway.Count > 0 && count < 1000; count++)
            {
                // 60% chance to try a room first, otherwise a hallway; if that fails, the other
                // kind is tried once from the same cell.
                bool isRoom = rand.NextDouble() < 0.6;
                bool wasRoomCreated = false;
                int nbTries = 0;

                // Room sizes come from Room.RoomSize; the hallway length is 2 to 5, since Next's
                // upper bound is exclusive.
                int randomRoomSize = rand.Next(0, Room.RoomSize.Length);
                int randomHallwayNbTiles = rand.Next(2, 6);

                // Get a new start point
                InitNextTileDirection();
                // The loop condition keeps possibleDoorway non-empty here, so a candidate is
                // always popped; the null test below covers the empty case too.
                currentPoint = GetNextCurrentPoint();

                // At most two attempts: the chosen kind, then the other. Each builder tries all
                // four directions, so one candidate gets up to eight placements before it is
                // dropped.
                while (!wasRoomCreated && nbTries < 2 && currentPoint != null)
                {
                    if (isRoom)
                    {
                        wasRoomCreated = BuildRoom(Room.RoomSize[randomRoomSize]);
                    }
                    else
                    {
                        wasRoomCreated = BuildHallway(randomHallwayNbTiles);
                    }

                    if (!wasRoomCreated)
                    {
                        isRoom = !isRoom;
                        nbTries++;
                    }
                    else
                    {
                        // Counts rooms and hallways alike.
                        nbOfRoomGenerated++;
                    }
                }
            }

            // Mise de place de l'escalier (ending point)
            map[lastTileAdded.First, lastTileAdded.Second].TileType = (isGoingDown) ? Tile.TILE_TYPE.STAIRSUP : Tile.TILE_TYPE.STAIRSDOWN;
            // lastTileAdded is the floor cell from the most recent build that recorded one, or the
            // start room's corner. The stair type written there on the line above is the opposite
            // of the one a non-first-level start uses.
            dungeon.EndingPoint = new Pair<int, int>(lastTileAdded.First, lastTileAdded.Second);

            // Adding treasure and creatures
            GenerateContent(nbTreasure, Tile.TILE_TYPE.TREASURE);
            // Treasure is placed first; creatures then land only on cells still typed TILE, so
            // they never replace treasure. The creature count is fixed at 30, and fewer may be
            // placed.
            GenerateContent(30, Tile.TILE_TYPE.CREATURE);

            return dungeon;
        }

        /// <summary>
        /// Carves the 5x5 start block centred on currentPoint: outer ring WALL, 3x3 floor inside,
        /// centre START or stairs. It runs on the fresh map before anything else is built and
        /// writes without checking what the cells held.
        /// </summary>
        private void BuildFirstRoom()
        {
            Tile[,] map = dungeon.Map;

            // Get pairs to know where a doorway can be placed
            List<Pair<int, int>> listTmp = new List<Pair<int, int>>();

            // Create the start room
            // [i,j] will be in the middle
            int x = currentPoint.First; 
            int y = currentPoint.Second;

            Room room = new Room();
            room.SetSize(new Pair<int, int>(3, 3)); // Firt room is always 3x3
            room.IsSpawnPoint = true;

            // Création de la chambre (3x3)
            for (int i = x - 2; i <= x + 2; i++)
            {
                for (int j = y - 2; j <= y + 2; j++)
                {
                    // The centre cell is re-marked by the same rule Generate used and added to the
                    // room's tiles.
                    if (i == x && j == y)
                    {
                        map[i, j].TileType = (isFirstLevel) ? Tile.TILE_TYPE.START : (isGoingDown) ? Tile.TILE_TYPE.STAIRSDOWN : Tile.TILE_TYPE.STAIRSUP;
                        room.Tiles.Add(map[i, j]);
                    }
                    else if (i != x - 2 && i != x + 2 && j != y - 2 && j != y + 2)
                    {
                        // Cells strictly inside the plus-or-minus-2 ring, that is the 3x3 around
                        // the centre, become floor.
                        map[i, j].TileType = Tile.TILE_TYPE.TILE;
                        room.Tiles.Add(map[i, j]);
                    }
                    else
                    {
                        map[i, j].TileType = Tile.TILE_TYPE.WALL;
                        room.Tiles.Add(map[i, j]);
                    }

                    // The four mid-wall cells, two steps straight out from the centre, become the
                    // first doorway candidates; for example, centre (5,5) gives (5,3), (5,7),
                    // (3,5) and (7,5).
                    if ((i == x && j == y - 2) || (i == x && j == y + 2) || (j == y && i == x - 2) || (j == y && i == x + 2))
                    {
                        listTmp.Add(new Pair<int, int>(i, j));
                    }
                }
            }

            // Copie de la chambre dans la map de chambre
            room.CopyToRoomMap(map, x - 2, x + 2, y - 2, y + 2);
            dungeon.Rooms.Add(room);

            // The exit stair goes on this floor corner if nothing else records a cell after it.
            lastTileAdded.ChangePair(x + 1, y + 1);

            // For the hallways building
            AddPossibleCurrentPoint(listTmp);
        }

        /// <summary>
        /// Tries to place a room of roomSize (First interior rows, Second interior columns) with
        /// its entry DOOR at currentPoint. It tries the four directions in random order and stops
        /// at the first whose whole footprint, walls included, holds only NOTHING or WALL cells.
        /// First always counts rows and Second columns, so the room keeps its shape whatever way it
        /// grows. Returns false when no direction fits, in which case nothing has been written.
        /// </summary>
        private bool BuildRoom(Pair<int, int> roomSize)
        {
            // If invalid room size, set at 2 by 2
            if (roomSize.First < 2 || roomSize.First > 5)
            {
                // Each axis is checked on its own, so (7,3) becomes (2,3).
                roomSize.First = 2;
            }
            if (roomSize.Second < 2 || roomSize.Second > 5)
            {
                roomSize.Second = 2;
            }

            // int[] to know direction to loop
            List<int> listDirection = new List<int>() { 0, 1, 2, 3 };

            var map = dungeon.Map;

            int x = currentPoint.First;
            int y = currentPoint.Second;

            // Extents on either side of the entry line, walls included: floor(n/2)+1 cells on the
            // negative side and ceil(n/2) on the positive side. For n = 3 that is -2 to +2, i.e. 3
            // floor cells plus 2 walls; for n = 4 it is -3 to +2, 4 floor plus 2 walls; for n = 2
            // it is -2 to +1.
            int overRangeHeight = Tools.ToInt(Math.Floor((decimal)roomSize.First / 2) + 1);
            int underRangeHeight = Tools.ToInt(Math.Ceiling((decimal)roomSize.First / 2));

            // Width extents apply when the room grows along rows (directions 0 and 2), height
            // extents when it grows along columns (1 and 3).
            int overRangeWidth = Tools.ToInt(Math.Floor((decimal)roomSize.Second / 2) + 1);
            int underRangeWidth = Tools.ToInt(Math.Ceiling((decimal)roomSize.Second / 2));

            // Test if we can build the room there
            bool isBuilt = false;
            while (!isBuilt)
            {
                if (listDirection.Count < 1)
                {
                    break;
                }
                // An untried direction is picked at random and removed, so each direction is
                // tested at most once per call.
                int tmpDirection = listDirection[rand.Next(0, (listDirection.Count))];
                listDirection.Remove(tmpDirection);
                // Direction 0 grows toward lower rows, covering rows x down to x-(First+1) and
                // columns y-overRangeWidth to y+underRangeWidth.
                if (tmpDirection == 0)
                {
                    bool wasBuilt = true;
                    // Footprint test: each row of the block, starting with the entry row, must be
                    // in range and hold only NOTHING or WALL. Existing walls are accepted, which
                    // lets a new room share walls with older structures, while floor, doors and
                    // the BORDER ring reject the spot.
                    for (int i = 0; i <= roomSize.First + 1; i++)
                    {
                        if (wasBuilt && x - i < 0)
                        {
                            wasBuilt = false;
                        }
                        if (wasBuilt && map[x - i, y].TileType != Tile.TILE_TYPE.NOTHING && map[x - i, y].TileType != Tile.TILE_TYPE.WALL)
                        {
                            wasBuilt = false;
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }

                        for (int j = overRangeWidth * -1; j <= underRangeWidth; j++)
                        {
                            if (wasBuilt && y + j < 0 || wasBuilt && y + j > dungeon.Width - 1)
                            {
                                wasBuilt = false;
                            }
                            if (wasBuilt && map[x - i, y + j].TileType != Tile.TILE_TYPE.NOTHING && map[x - i, y + j].TileType != Tile.TILE_TYPE.WALL)
                            {
                                wasBuilt = false;
                            }

                            if (!wasBuilt)
                            {
                                break;
                            }
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }
                    }

                    if (wasBuilt)
                    {
                        Room room = new Room();
                        room.SetSize(roomSize);

                        // The entry cell becomes the door, facing the growth direction; the column
                        // loop below skips j == 0 and the entry-column branch skips i == 0, so the
                        // door is not overwritten.
                        map[x, y].TileType = Tile.TILE_TYPE.DOOR;
                        map[x, y].TileOrientation = Tile.TILE_ORIENTATION.NORTH;
                        for (int i = 0; i <= roomSize.First + 1; i++)
                        {
                            // Building
                            if (i != 0 && i != roomSize.First + 1)
                            {
                                // Along the entry column, rows 1 to First are floor and row
                                // First+1 is the far wall.
                                map[x - i, y].TileType = Tile.TILE_TYPE.TILE;
                                room.Tiles.Add(map[x - i, y]);
                            }
                            else if (i != 0)
                            {
                                map[x - i, y].TileType = Tile.TILE_TYPE.WALL;
                                room.Tiles.Add(map[x - i, y]);
                            }

                            for (int j = overRangeWidth * -1; j <= underRangeWidth; j++)
                            {
                                if (j != 0)
                                {
                                    // The outer rows and columns of the block become WALL and
                                    // everything else floor; in the door row, that makes the cells
                                    // on both sides of the door wall.
                                    if (i == 0 || i == roomSize.First + 1 || j == overRangeWidth * -1 || j == underRangeWidth)
                                    {
                                        map[x - i, y + j].TileType = Tile.TILE_TYPE.WALL;
                                        room.Tiles.Add(map[x - i, y + j]);
                                    }
                                    else
                                    {
                                        map[x - i, y + j].TileType = Tile.TILE_TYPE.TILE;
                                        room.Tiles.Add(map[x - i, y + j]);

                                        // Records the floor cell in the far interior row, one
                                        // column inside the positive-side wall, as the current
                                        // exit-stair cell.
                                        if (i == roomSize.First && j == underRangeWidth - 1)
                                        {
                                            lastTileAdded.ChangePair(x - i, y + j);
                                        }
                                    }
                                }
                            }
                        }

                        // Adding a way to the upper part of the room (and specially to the end of the room)
                        if (roomSize.First > 2)
                        {
                            // New candidates for later builds. With more than 2 rows, one random
                            // cell goes on each side wall at rows x-First to x-1, since Next
                            // excludes its upper bound; for example, x = 10 and First = 3 picks a
                            // row from 7 to 9. Corners are never chosen.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - roomSize.First, x), y - overRangeWidth));
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - roomSize.First, x), y + underRangeWidth));
                        }
                        if (roomSize.Second > 2)
                        {
                            // Far-wall candidate at row x-(First+1), with its column drawn from
                            // the interior columns y-overRangeWidth+1 to y+underRangeWidth-1.
                            AddPossibleCurrentPoint(new Pair<int, int>(x - (roomSize.First + 1), rand.Next(y - overRangeWidth + 1, y + underRangeWidth)));
                        }

                        // Copy the room in the room map
                        room.CopyToRoomMap(map, x - (roomSize.First + 1), x, y - overRangeWidth, y + underRangeWidth);

                        // Saving room to the dungeon, in order to add treasure inside later
                        dungeon.Rooms.Add(room);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 1)
                {
                    // Direction 1 grows toward higher columns, covering columns y to y+Second+1
                    // along the entry row and rows x-overRangeHeight to x+underRangeHeight across.
                    // The test and layout match direction 0 with the axes swapped.
                    bool wasBuilt = true;
                    for (int i = 0; i <= roomSize.Second + 1; i++)
                    {
                        if (wasBuilt && y + i < 0)
                        {
                            wasBuilt = false;
                        }
                        if (wasBuilt && map[x, y + i].TileType != Tile.TILE_TYPE.NOTHING && map[x, y + i].TileType != Tile.TILE_TYPE.WALL)
                        {
                            wasBuilt = false;
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }

                        for (int j = overRangeHeight * -1; j <= underRangeHeight; j++)
                        {
                            if (wasBuilt && x + j < 0 || wasBuilt && x + j > dungeon.Height - 1)
                            {
                                wasBuilt = false;
                            }
                            if (wasBuilt && map[x + j, y + i].TileType != Tile.TILE_TYPE.NOTHING && map[x + j, y + i].TileType != Tile.TILE_TYPE.WALL)
                            {
                                wasBuilt = false;
                            }

                            if (!wasBuilt)
                            {
                                break;
                            }
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }
                    }

                    if (wasBuilt)
                    {
                        Room room = new Room();
                        room.SetSize(roomSize);

                        map[x, y].TileType = Tile.TILE_TYPE.DOOR;
                        // Faces EAST, matching growth toward higher columns.
                        map[x, y].TileOrientation = Tile.TILE_ORIENTATION.EAST;
                        for (int i = 0; i <= roomSize.Second + 1; i++)
                        {
                            // Building
                            if (i != 0 && i != roomSize.Second + 1)
                            {
                                map[x, y + i].TileType = Tile.TILE_TYPE.TILE;
                                room.Tiles.Add(map[x, y + i]);
                            }
                            else if (i != 0)
                            {
                                map[x, y + i].TileType = Tile.TILE_TYPE.WALL;
                                room.Tiles.Add(map[x, y + i]);
                            }

                            for (int j = overRangeHeight * -1; j <= underRangeHeight; j++)
                            {
                                if (j != 0)
                                {
                                    if (i == 0 || i == roomSize.Second + 1 || j == overRangeHeight * -1 || j == underRangeHeight)
                                    {
                                        map[x + j, y + i].TileType = Tile.TILE_TYPE.WALL;
                                        room.Tiles.Add(map[x + j, y + i]);
                                    }
                                    else
                                    {
                                        map[x + j, y + i].TileType = Tile.TILE_TYPE.TILE;
                                        room.Tiles.Add(map[x + j, y + i]);

                                        // Far interior column, one row inside the positive-side
                                        // wall.
                                        if (i == roomSize.Second && j == underRangeHeight - 1)
                                        {
                                            lastTileAdded.ChangePair(x + j, y + i);
                                        }
                                    }
                                }
                            }
                        }

                        // Adding a way to the upper part of the room (and specially to the end of the room)
                        if (roomSize.First > 2)
                        {
                            // With more than 2 rows, a far-wall candidate at column y+Second+1.
                            // With more than 2 columns, one cell on the top wall (row
                            // x-overRangeHeight) and one on the bottom wall (row
                            // x+underRangeHeight), at columns y+1 to y+Second.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - overRangeHeight + 1, x + underRangeHeight), y + roomSize.Second + 1));
                        }
                        if (roomSize.Second > 2)
                        {
                            AddPossibleCurrentPoint(new Pair<int, int>(x - overRangeHeight, rand.Next(y + 1, y + roomSize.Second + 1)));
                            AddPossibleCurrentPoint(new Pair<int, int>(x + underRangeHeight, rand.Next(y + 1, y + roomSize.Second + 1)));
                        }

                        // Copy the room in the room map
                        room.CopyToRoomMap(map, x - overRangeHeight, x + underRangeHeight, y, y + roomSize.Second + 1);

                        // Saving room to the dungeon, in order to add treasure inside later
                        dungeon.Rooms.Add(room);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 2)
                {
                    // Direction 2 mirrors direction 0 toward higher rows, covering rows x to
                    // x+First+1.
                    bool wasBuilt = true;
                    for (int i = 0; i <= roomSize.First + 1; i++)
                    {
                        if (wasBuilt && x + i < 0)
                        {
                            wasBuilt = false;
                        }
                        if (wasBuilt && map[x + i, y].TileType != Tile.TILE_TYPE.NOTHING && map[x + i, y].TileType != Tile.TILE_TYPE.WALL)
                        {
                            wasBuilt = false;
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }

                        for (int j = overRangeWidth * -1; j <= underRangeWidth; j++)
                        {
                            if (wasBuilt && y + j < 0 || wasBuilt && y + j > dungeon.Width - 1)
                            {
                                wasBuilt = false;
                            }
                            if (wasBuilt && map[x + i, y + j].TileType != Tile.TILE_TYPE.NOTHING && map[x + i, y + j].TileType != Tile.TILE_TYPE.WALL)
                            {
                                wasBuilt = false;
                            }

                            if (!wasBuilt)
                            {
                                break;
                            }
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }
                    }

                    if (wasBuilt)
                    {
                        Room room = new Room();
                        room.SetSize(roomSize);

                        map[x, y].TileType = Tile.TILE_TYPE.DOOR;
                        // Faces SOUTH, matching growth toward higher rows.
                        map[x, y].TileOrientation = Tile.TILE_ORIENTATION.SOUTH;
                        for (int i = 0; i <= roomSize.First + 1; i++)
                        {
                            // Building
                            if (i != 0 && i != roomSize.First + 1)
                            {
                                map[x + i, y].TileType = Tile.TILE_TYPE.TILE;
                                room.Tiles.Add(map[x + i, y]);
                            }
                            else if (i != 0)
                            {
                                map[x + i, y].TileType = Tile.TILE_TYPE.WALL;
                                room.Tiles.Add(map[x + i, y]);
                            }

                            for (int j = overRangeWidth * -1; j <= underRangeWidth; j++)
                            {
                                if (j != 0)
                                {
                                    if (i == 0 || i == roomSize.First + 1 || j == overRangeWidth * -1 || j == underRangeWidth)
                                    {
                                        map[x + i, y + j].TileType = Tile.TILE_TYPE.WALL;
                                        room.Tiles.Add(map[x + i, y + j]);
                                    }
                                    else
                                    {
                                        map[x + i, y + j].TileType = Tile.TILE_TYPE.TILE;
                                        room.Tiles.Add(map[x + i, y + j]);
                                        
                                        if (i == roomSize.First && j == underRangeWidth - 1)
                                        {
                                            lastTileAdded.ChangePair(x + i, y + j);
                                        }
                                    }
                                }
                            }
                        }

                        // Adding a way to the upper part of the room (and specially to the end of the room)
                        if (roomSize.First > 2)
                        {
                            // Side-wall candidates at rows x+1 to x+First, the interior rows of
                            // this room.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x + 1, x + roomSize.First + 1), y - overRangeWidth));
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x + 1, x + roomSize.First + 1), y + underRangeWidth));
                        }
                        if (roomSize.Second > 2)
                        {
                            // Far-wall candidate at row x+First+1.
                            AddPossibleCurrentPoint(new Pair<int, int>(x + (roomSize.First + 1), rand.Next(y - overRangeWidth + 1, y + underRangeWidth)));
                        }

                        // Copy the room in the room map
                        room.CopyToRoomMap(map, x, x + roomSize.First + 1, y - overRangeWidth, y + underRangeWidth);

                        // Saving room to the dungeon, in order to add treasure inside later
                        dungeon.Rooms.Add(room);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 3)
                {
                    // Direction 3 mirrors direction 1 toward lower columns, covering columns y
                    // down to y-(Second+1).
                    bool wasBuilt = true;
                    for (int i = 0; i <= roomSize.Second + 1; i++)
                    {
                        if (wasBuilt && y - i < 0)
                        {
                            wasBuilt = false;
                        }
                        if (wasBuilt && map[x, y - i].TileType != Tile.TILE_TYPE.NOTHING && map[x, y - i].TileType != Tile.TILE_TYPE.WALL)
                        {
                            wasBuilt = false;
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }

                        for (int j = overRangeHeight * -1; j <= underRangeHeight; j++)
                        {
                            if (wasBuilt && x + j < 0 || wasBuilt && x + j > dungeon.Height - 1)
                            {
                                wasBuilt = false;
                            }
                            if (wasBuilt && map[x + j, y - i].TileType != Tile.TILE_TYPE.NOTHING && map[x + j, y - i].TileType != Tile.TILE_TYPE.WALL)
                            {
                                wasBuilt = false;
                            }

                            if (!wasBuilt)
                            {
                                break;
                            }
                        }

                        if (!wasBuilt)
                        {
                            break;
                        }
                    }

                    if (wasBuilt)
                    {
                        Room room = new Room();
                        room.SetSize(roomSize);

                        map[x, y].TileType = Tile.TILE_TYPE.DOOR;
                        // Faces WEST, matching growth toward lower columns.
                        map[x, y].TileOrientation = Tile.TILE_ORIENTATION.WEST;
                        for (int i = 0; i <= roomSize.Second + 1; i++)
                        {
                            // Building
                            if (i != 0 && i != roomSize.Second + 1)
                            {
                                map[x, y - i].TileType = Tile.TILE_TYPE.TILE;
                                room.Tiles.Add(map[x, y - i]);
                            }
                            else if (i != 0)
                            {
                                map[x, y - i].TileType = Tile.TILE_TYPE.WALL;
                                room.Tiles.Add(map[x, y - i]);
                            }

                            for (int j = overRangeHeight * -1; j <= underRangeHeight; j++)
                            {
                                if (j != 0)
                                {
                                    if (i == 0 || i == roomSize.Second + 1 || j == overRangeHeight * -1 || j == underRangeHeight)
                                    {
                                        map[x + j, y - i].TileType = Tile.TILE_TYPE.WALL;
                                        room.Tiles.Add(map[x + j, y - i]);
                                    }
                                    else
                                    {
                                        map[x + j, y - i].TileType = Tile.TILE_TYPE.TILE;
                                        room.Tiles.Add(map[x + j, y - i]);

                                        if (i == roomSize.Second && j == underRangeHeight - 1)
                                        {
                                            lastTileAdded.ChangePair(x + j, y - i);
                                        }
                                    }
                                }
                            }
                        }

                        // Adding a way to the upper part of the room (and specially to the end of the room)
                        if (roomSize.First > 2)
                        {
                            // Far-wall candidate at column y-(Second+1); the side-wall candidates
                            // below use the interior columns y-Second to y-1.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - overRangeHeight + 1, x + underRangeHeight), y - (roomSize.Second + 1)));
                        }
                        if (roomSize.Second > 2)
                        {
                            AddPossibleCurrentPoint(new Pair<int, int>(x - overRangeHeight, rand.Next(y - roomSize.Second, y)));
                            AddPossibleCurrentPoint(new Pair<int, int>(x + underRangeHeight, rand.Next(y - roomSize.Second, y)));
                        }

                        // Copy the room in the room map
                        room.CopyToRoomMap(map, x - overRangeHeight, x + underRangeHeight, y - (roomSize.Second + 1), y);

                        // Saving room to the dungeon, in order to add treasure inside later
                        dungeon.Rooms.Add(room);

                        isBuilt = true;
                        break; // stop while
                    }
                }
            }

            // False means all four directions failed and the map is unchanged.
            return isBuilt;
        }

        /// <summary>
        /// Tries to lay a straight corridor of nbTiles from the doorway at currentPoint. Cell 0
        /// becomes a DOOR, cells 1..nbTiles-1 become floor, and cell nbTiles becomes a WALL
        /// tile. Every cell is flanked by walls on both sides, so the footprint is 3 wide and
        /// nbTiles + 1 long. Lengths outside 2..5 become 2.
        /// </summary>
        private bool BuildHallway(int nbTiles)
        {
            if (nbTiles < 2 || nbTiles > 5)
            {
                nbTiles = 2;
            }

            // int[] to know direction to loop
            List<int> listDirection = new List<int>() { 0, 1, 2, 3 };

            var map = dungeon.Map;

            int x = currentPoint.First;
            int y = currentPoint.Second;

            // Test if we can build the room there
            bool isBuilt = false;
            while (!isBuilt)
            {
                if (listDirection.Count < 1)
                {
                    break;
                }
                // Directions are drawn without repeats, as in BuildRoom.
                int tmpDirection = listDirection[rand.Next(0, (listDirection.Count))];
                listDirection.Remove(tmpDirection);
                if (tmpDirection == 0)
                {
                    bool wasBuilt = false;
                    // Each cell along the run and both cells beside it must be NOTHING or WALL. A
                    // break leaves wasBuilt false, so it becomes true only when the last index,
                    // nbTiles, also passes. Hallways can therefore start on and overlap existing
                    // walls but never floor, doors or the border.
                    for (int i = 0; i <= nbTiles; i++)
                    {
                        if (x - i < 0 || y + 1 > dungeon.Width - 1 || y - 1 < 0 || map[x - i, y].TileType != Tile.TILE_TYPE.NOTHING &&
                            map[x - i, y].TileType != Tile.TILE_TYPE.WALL || map[x - i, y - 1].TileType != Tile.TILE_TYPE.NOTHING &&
                            map[x - i, y - 1].TileType != Tile.TILE_TYPE.WALL || map[x - i, y + 1].TileType != Tile.TILE_TYPE.NOTHING &&
                            map[x - i, y + 1].TileType != Tile.TILE_TYPE.WALL)
                        {
                            break;
                        }

                        if (i == nbTiles)
                        {
                            wasBuilt = true;
                        }
                    }

                    if (wasBuilt)
                    {
                        // Length stores nbTiles, the distance from door to far wall, not the
                        // number of floor cells, which is nbTiles-1.
                        Hallway hallway = new Hallway();
                        hallway.Length = nbTiles;

                        for (int i = 0; i <= nbTiles; i++)
                        {
                            // Only the central cells get the orientation; the flanking walls keep
                            // whatever orientation they had.
                            map[x - i, y].TileType = (i == nbTiles) ? Tile.TILE_TYPE.WALL : (i == 0) ? Tile.TILE_TYPE.DOOR : Tile.TILE_TYPE.TILE;
                            map[x - i, y].TileOrientation = Tile.TILE_ORIENTATION.NORTH;
                            // Both LastTile and lastTileAdded take the last floor cell before the
                            // far end. With nbTiles = 2 that is index 1, the only floor cell.
                            if (i == nbTiles - 1)
                            {
                                hallway.LastTile = map[x - i, y];
                            }
                            hallway.Tiles.Add(map[x - i, y]);

                            if (i == nbTiles - 1)
                            {
                                lastTileAdded.ChangePair(x - i, y);
                            }

                            // hallway.Tiles gets three cells per step, floor and walls alike;
                            // GenerateContent later filters these down to floor.
                            map[x - i, y - 1].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x - i, y - 1]);
                            map[x - i, y + 1].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x - i, y + 1]);
                        }

                        // The far-end wall becomes a candidate, so the layout can continue
                        // straight on from it.
                        AddPossibleCurrentPoint(new Pair<int, int>(x - nbTiles, y));

                        if (nbTiles > 2)
                        {
                            // For runs longer than 2, one random side-wall cell on each flank at
                            // rows x-nbTiles+2 to x-1; for example, x = 10 and nbTiles = 4 gives
                            // row 8 or 9.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - nbTiles + 2, x), y - 1));
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x - nbTiles + 2, x), y + 1));
                        }

                        //Saving hallways to the dungeon
                        dungeon.Hallways.Add(hallway);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 1)
                {
                    // Direction 1 runs toward higher columns, with walls in rows x-1 and x+1.
                    bool wasBuilt = false;
                    for (int i = 0; i <= nbTiles; i++)
                    {
                        if (y + 1 > dungeon.Width - 1 || x - 1 > dungeon.Height - 1 || x + 1 < 0 ||
                            map[x, y + i].TileType != Tile.TILE_TYPE.NOTHING && map[x, y + i].TileType != Tile.TILE_TYPE.WALL ||
                            map[x - 1, y + i].TileType != Tile.TILE_TYPE.NOTHING && map[x - 1, y + i].TileType != Tile.TILE_TYPE.WALL ||
                            map[x + 1, y + i].TileType != Tile.TILE_TYPE.NOTHING && map[x + 1, y + i].TileType != Tile.TILE_TYPE.WALL)
                        {
                            break;
                        }

                        if (i == nbTiles)
                        {
                            wasBuilt = true;
                        }
                    }

                    if (wasBuilt)
                    {
                        Hallway hallway = new Hallway();
                        hallway.Length = nbTiles;

                        for (int i = 0; i <= nbTiles; i++)
                        {
                            map[x, y + i].TileType = (i == nbTiles) ? Tile.TILE_TYPE.WALL : ((i == 0) ? Tile.TILE_TYPE.DOOR : Tile.TILE_TYPE.TILE);
                            map[x, y + i].TileOrientation = Tile.TILE_ORIENTATION.EAST;
                            if (i == nbTiles - 1)
                            {
                                hallway.LastTile = map[x, y + i];
                            }
                            hallway.Tiles.Add(map[x, y + i]);

                            if (i == nbTiles - 1)
                            {
                                lastTileAdded.ChangePair(x, y + i);
                            }

                            map[x - 1, y + i].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x - 1, y + i]);
                            map[x + 1, y + i].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x + 1, y + i]);
                        }

                        // Far-end wall at column y+nbTiles.
                        AddPossibleCurrentPoint(new Pair<int, int>(x, y + nbTiles));

                        if (nbTiles > 2)
                        {
                            // Side candidates at columns y+1 to y+nbTiles-1; for example, y = 10
                            // and nbTiles = 4 gives 11 to 13.
                            AddPossibleCurrentPoint(new Pair<int, int>(x - 1, rand.Next(y + 1, y + nbTiles)));
                            AddPossibleCurrentPoint(new Pair<int, int>(x + 1, rand.Next(y + 1, y + nbTiles)));
                        }

                        //Saving hallways to the dungeon
                        dungeon.Hallways.Add(hallway);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 2)
                {
                    // Direction 2 runs toward higher rows, with walls in columns y-1 and y+1.
                    bool wasBuilt = false;
                    for (int i = 0; i <= nbTiles; i++)
                    {
                        if (x + i > dungeon.Height - 1 || y + 1 > dungeon.Width - 1 || y - 1 < 0 ||
                            map[x + i, y].TileType != Tile.TILE_TYPE.NOTHING && map[x + i, y].TileType != Tile.TILE_TYPE.WALL ||
                            map[x + i, y - 1].TileType != Tile.TILE_TYPE.NOTHING && map[x + i, y - 1].TileType != Tile.TILE_TYPE.WALL ||
                            map[x + i, y + 1].TileType != Tile.TILE_TYPE.NOTHING && map[x + i, y + 1].TileType != Tile.TILE_TYPE.WALL)
                        {
                            break;
                        }

                        if (i == nbTiles)
                        {
                            wasBuilt = true;
                        }
                    }

                    if (wasBuilt)
                    {
                        Hallway hallway = new Hallway();
                        hallway.Length = nbTiles;

                        for (int i = 0; i <= nbTiles; i++)
                        {
                            map[x + i, y].TileType = (i == nbTiles) ? Tile.TILE_TYPE.WALL : ((i == 0) ? Tile.TILE_TYPE.DOOR : Tile.TILE_TYPE.TILE);
                            map[x + i, y].TileOrientation = Tile.TILE_ORIENTATION.SOUTH;
                            if (i == nbTiles - 1)
                            {
                                hallway.LastTile = map[x + i, y];
                            }
                            hallway.Tiles.Add(map[x + i, y]);

                            if (i == nbTiles - 1)
                            {
                                lastTileAdded.ChangePair(x + i, y);
                            }

                            map[x + i, y - 1].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x + i, y - 1]);
                            map[x + i, y + 1].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x + i, y + 1]);
                        }

                        AddPossibleCurrentPoint(new Pair<int, int>(x + nbTiles, y));

                        if (nbTiles > 2)
                        {
                            // Side candidates at rows x+1 to x+nbTiles-1.
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x + 1, x + nbTiles), y - 1));
                            AddPossibleCurrentPoint(new Pair<int, int>(rand.Next(x + 1, x + nbTiles), y + 1));
                        }

                        //Saving hallways to the dungeon
                        dungeon.Hallways.Add(hallway);

                        isBuilt = true;
                        break; // stop while
                    }
                }
                else if (tmpDirection == 3)
                {
                    // Direction 3 runs toward lower columns, with walls in rows x-1 and x+1.
                    bool wasBuilt = false;
                    for (int i = 0; i <= nbTiles; i++)
                    {
                        if (y - 1 < 0 || x - 1 > dungeon.Height - 1 || x + 1 < 0 ||
                            map[x, y - i].TileType != Tile.TILE_TYPE.NOTHING && map[x, y - i].TileType != Tile.TILE_TYPE.WALL ||
                            map[x - 1, y - i].TileType != Tile.TILE_TYPE.NOTHING && map[x - 1, y - i].TileType != Tile.TILE_TYPE.WALL ||
                            map[x + 1, y - i].TileType != Tile.TILE_TYPE.NOTHING && map[x + 1, y - i].TileType != Tile.TILE_TYPE.WALL)
                        {
                            break;
                        }

                        if (i == nbTiles)
                        {
                            wasBuilt = true;
                        }
                    }

                    if (wasBuilt)
                    {
                        Hallway hallway = new Hallway();
                        hallway.Length = nbTiles;

                        for (int i = 0; i <= nbTiles; i++)
                        {
                            map[x, y - i].TileType = (i == nbTiles) ? Tile.TILE_TYPE.WALL : ((i == 0) ? Tile.TILE_TYPE.DOOR : Tile.TILE_TYPE.TILE);
                            map[x, y - i].TileOrientation = Tile.TILE_ORIENTATION.WEST;
                            if (i == nbTiles - 1)
                            {
                                hallway.LastTile = map[x, y - i];
                            }
                            hallway.Tiles.Add(map[x, y - i]);

                            if (i == nbTiles - 1)
                            {
                                lastTileAdded.ChangePair(x, y - i);
                            }

                            map[x - 1, y - i].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x - 1, y - i]);
                            map[x + 1, y - i].TileType = Tile.TILE_TYPE.WALL;
                            hallway.Tiles.Add(map[x + 1, y - i]);
                        }

                        AddPossibleCurrentPoint(new Pair<int, int>(x, y - nbTiles));

                        if (nbTiles > 2)
                        {
                            // Side candidates at columns y-nbTiles+2 to y-1.
                            AddPossibleCurrentPoint(new Pair<int, int>(x - 1, rand.Next(y - nbTiles + 2, y)));
                            AddPossibleCurrentPoint(new Pair<int, int>(x + 1, rand.Next(y - nbTiles + 2, y)));
                        }

                        //Saving hallways to the dungeon
                        dungeon.Hallways.Add(hallway);

                        isBuilt = true;
                        break; // stop while
                    }
                }
            }

            return isBuilt;
        }

        /// <summary>
        /// Places up to nbElements cells of elementTypeToAdd on floor tiles, choosing a non-spawn
        /// room 75% of the time and a hallway otherwise. A tile qualifies only if it is still TILE
        /// and none of its four neighbours is a DOOR or OPENEDDOOR. It stops early when either list
        /// runs out, so it can place fewer than asked, and nothing at all when there is no
        /// non-spawn room or no hallway.
        /// </summary>
        public void GenerateContent(int nbElements, Tile.TILE_TYPE elementTypeToAdd)
        {
            // Working copies from which entries are removed as they are used up; dungeon.Rooms and
            // dungeon.Hallways themselves are not changed. The spawn room is left out.
            var listRooms = dungeon.Rooms.Where(k => k.IsSpawnPoint == false).ToList();
            var listHallways = dungeon.Hallways.AsEnumerable().ToList();
            int currentElementNumber = 0;

            // Each hallway visit removes that hallway, so the loop ends even when rooms stay
            // listed for creatures.
            while (currentElementNumber < nbElements && listRooms.Count() > 0 && listHallways.Count() > 0)
            {
                bool isRoom = rand.NextDouble() < 0.75;
                bool wasPlaced = false;

                if (isRoom)
                {
                    var room = listRooms.ElementAt(rand.Next(0, listRooms.Count()));
                    // Only plain floor cells are candidates, so items placed earlier are not
                    // overwritten.
                    var tilesInRoom = room.Tiles.Where(k => k.TileType == Tile.TILE_TYPE.TILE).ToList();
                    // Bounds for the neighbour tests, which index RoomMap with the tile's
                    // InnerCoordinates rather than map coordinates.
                    int roomWidth = room.RoomMap.GetLength(0);
                    int roomHeight = room.RoomMap.GetLength(1);

                    // Tries random floor tiles until one passes or none are left, placing at most
                    // one item per room visit.
                    while (!wasPlaced && tilesInRoom.Count() > 0)
                    {
                        var randomIndex = rand.Next(0, tilesInRoom.Count);
                        Tile tileTmp = tilesInRoom.ElementAt(randomIndex);
                        int x = tileTmp.InnerCoordinates.First;
                        int y = tileTmp.InnerCoordinates.Second;

                        // Check adjacent tiles
                        if (!(y + 1 < roomHeight && Tools.Inlist(room.RoomMap[x, y + 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(y - 1 >= 0 && Tools.Inlist(room.RoomMap[x, y - 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(x + 1 < roomWidth && Tools.Inlist(room.RoomMap[x + 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(x - 1 >= 0 && Tools.Inlist(room.RoomMap[x - 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR)))
                        {
                            wasPlaced = true;
                            tileTmp.TileType = elementTypeToAdd;
                            currentElementNumber++;
                        }

                        // Removed whether placed or rejected, so this loop ends after at most one
                        // pass over the room's floor.
                        tilesInRoom.Remove(tileTmp);
                    }

                    // Anything but creatures drops the room after one visit; for creatures the
                    // room stays eligible until its NbCreature exceeds 3.
                    if (!Tools.Inlist(elementTypeToAdd, Tile.TILE_TYPE.CREATURE) || Tools.Inlist(elementTypeToAdd, Tile.TILE_TYPE.CREATURE) && room.NbCreature > 3)
                    {
                        listRooms.Remove(room);
                    }
                }
                else
                {
                    // Hallway tests use map coordinates (Coordinates) against dungeon.Map, unlike
                    // the room branch.
                    int dungeonWidth = dungeon.Map.GetLength(0);
                    int dungeonHeight = dungeon.Map.GetLength(1);
                    Hallway hallway = listHallways.ElementAt(rand.Next(0, listHallways.Count()));
                    
                    // Treasure in a hallway may only go on LastTile, the floor cell just before
                    // the far wall; if that cell fails the test, nothing is placed on this visit.
                    if (Tools.Inlist(elementTypeToAdd, Tile.TILE_TYPE.TREASURE))
                    {
                        int x = hallway.LastTile.Coordinates.First;
                        int y = hallway.LastTile.Coordinates.Second;

                        if (hallway.LastTile.TileType == Tile.TILE_TYPE.TILE && !(y + 1 < dungeonHeight && Tools.Inlist(dungeon.Map[x, y + 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(y - 1 >= 0 && Tools.Inlist(dungeon.Map[x, y - 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(x + 1 < dungeonWidth && Tools.Inlist(dungeon.Map[x + 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                            && !(x - 1 >= 0 && Tools.Inlist(dungeon.Map[x - 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR)))
                        {
                            wasPlaced = true;
                            hallway.LastTile.TileType = elementTypeToAdd;
                            currentElementNumber++;
                        }
                    }
                    else
                    {
                        // Other types may go on any floor cell of the hallway, tried in random
                        // order without repeats.
                        var tilesInHallway = hallway.Tiles.Where(k => k.TileType == Tile.TILE_TYPE.TILE).ToList();

                        while (!wasPlaced && tilesInHallway.Count() > 0)
                        {
                            var randomIndex = rand.Next(0, tilesInHallway.Count);
                            Tile tileTmp = tilesInHallway.ElementAt(randomIndex);
                            int x = tileTmp.Coordinates.First;
                            int y = tileTmp.Coordinates.Second;

                            // Check adjacent tiles
                            if (!(y + 1 < dungeonHeight && Tools.Inlist(dungeon.Map[x, y + 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                                && !(y - 1 >= 0 && Tools.Inlist(dungeon.Map[x, y - 1].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                                && !(x + 1 < dungeonWidth && Tools.Inlist(dungeon.Map[x + 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR))
                                && !(x - 1 >= 0 && Tools.Inlist(dungeon.Map[x - 1, y].TileType, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR)))
                            {
                                wasPlaced = true;
                                tileTmp.TileType = elementTypeToAdd;
                                currentElementNumber++;
                            }

                            tilesInHallway.Remove(tileTmp);
                        }
                    }

                    // Each hallway is visited at most once per call, whether or not something was
                    // placed in it.
                    listHallways.Remove(hallway);
                }
            }
        }

        /// <summary>
        /// Fills tilesNumberList with 0 to nbTiles-1, one number per cell.
        /// </summary>
        private void InitTileNumberList(int nbTiles)
        {
            tilesNumberList = new List<int>();
            for (int i = 0; i < nbTiles; i++)
            {
                tilesNumberList.Add(i);
            }
        }

        /// <summary>
        /// Numbers every cell row-major, so cell (i, j) gets i*columns + j, and keeps the cells
        /// whose row and column both lie from 3 to size-4. Example: with 10 columns, cell (3,4) is
        /// 34; a 10x10 map keeps rows and columns 3 to 6, which is 16 numbers.
        /// </summary>
        private void InitTileNumberWithoutBorderList(Tile[,] map)
        {
            tilesNumberWithoutBorderList = new List<int>();
            int value = 0;

            for (int i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    if (i >= 3 && i < map.GetLength(0) - 3 && j >= 3 && j < map.GetLength(1) - 3)
                    {
                        tilesNumberWithoutBorderList.Add(value);
                    }
                    // value advances for every cell, kept or not, so each number matches the
                    // cell's position in the full grid.
                    value++;
                }
            }
        }

        /// <summary>
        /// Random direction 0 to 3; the upper bound is exclusive.
        /// </summary>
        private int GetPointingDirection()
        {
            return rand.Next(0, 4);
        }

        /// <summary>
        /// Resets the untried-direction list used by GetNextTileDirection; Generate calls it at the
        /// start and before each candidate pop.
        /// </summary>
        private void InitNextTileDirection()
        {
            nextTileDirectionsList = new List<int>() { 0, 1, 2, 3 };
        }

        /// <summary>
        /// Returns a random neighbour of fromTile, trying each remaining direction once. A
        /// neighbour is accepted only if the moved coordinate stays off the outermost rows and
        /// columns. When initList is false, the call continues with whatever directions earlier
        /// calls left. When none is left, it returns (0,0) as the not-found value; no accepted
        /// neighbour can be (0,0).
        /// </summary>
        private Pair<int, int> GetNextTileDirection(Pair<int, int> fromTile, bool initList)
        {
            if (initList)
            {
                InitNextTileDirection();
            }

            bool wasFoundNext = false;
            while (!wasFoundNext)
            {
                if (nextTileDirectionsList.Count < 1)
                {
                    break;
                }

                int tmpDirection = nextTileDirectionsList[rand.Next(0, (nextTileDirectionsList.Count))];
                nextTileDirectionsList.Remove(tmpDirection);
                if (tmpDirection == 0 && fromTile.First - 1 > 0)
                {
                    return new Pair<int, int>(fromTile.First - 1, fromTile.Second);
                }
                else if (tmpDirection == 1 && fromTile.Second + 1 < dungeon.Width - 1)
                {
                    return new Pair<int, int>(fromTile.First, fromTile.Second + 1);
                }
                else if (tmpDirection == 2 && fromTile.First + 1 < dungeon.Height - 1)
                {
                    return new Pair<int, int>(fromTile.First + 1, fromTile.Second);
                }
                else if (tmpDirection == 3 && fromTile.Second - 1 > 0)
                {
                    return new Pair<int, int>(fromTile.First, fromTile.Second - 1);
                }
            }
            return new Pair<int, int>(0, 0);
        }

        /// <summary>
        /// Adds each point in list order through the single-point overload.
        /// </summary>
        private void AddPossibleCurrentPoint(List<Pair<int, int>> list)
        {
            foreach (Pair<int, int> p in list)
            {
                AddPossibleCurrentPoint(p);
            }
        }

        /// <summary>
        /// Appends without a duplicate check. A repeated cell does the map no harm: once a build
        /// turns it into a DOOR, every footprint test rejects it.
        /// </summary>
        private void AddPossibleCurrentPoint(Pair<int, int> point)
        {
            possibleDoorway.Add(point);
        }

        /// <summary>
        /// Removes and returns a random candidate, or null when none are left. Picking at random
        /// instead of in insertion order lets any open wall be extended next.
        /// </summary>
        private Pair<int, int> GetNextCurrentPoint()
        {
            Pair<int, int> next = null;
            if (possibleDoorway.Count > 0)
            {
                int randomIndex = rand.Next(0, possibleDoorway.Count);
                next = possibleDoorway[randomIndex];
                possibleDoorway.RemoveAt(randomIndex);
            }
            return next;
        }
    }
}
