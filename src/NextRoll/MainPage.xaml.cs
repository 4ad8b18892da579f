/*
 * A board-game page that keeps a player marker on the outer ring of an 11x11 grid and moves it
 * clockwise by roll values stored in a RollDb. The constructor attaches tap handlers to the board
 * squares, starts the marker at cell (10,10) and shows the first stored roll. Rolls are added by
 * OnInsertRollClicked, applied by ShowNextPositionButton_Clicked through the recursive
 * MoveMarkerBy, and removed one at a time by ConfirmRollButton_Clicked or all at once by
 * ClearRollsClicked. The shared state is currentRow and currentColumn: SetPlayerMarker moves the
 * on-screen marker and records them, and both movement methods choose a direction from the board
 * edge they lie on. firstRollEntry mirrors the first stored roll, with "0" meaning there is none.
 */
using System.ComponentModel;
using NextRoll.Database;
using NextRoll.Model;

namespace NextRoll
{
    
    public partial class MainPage : ContentPage, INotifyPropertyChanged
    {
        int count = 0;
        private object sender;
        private EventArgs e;

        /// <summary>
        /// Marker cell, 0..10 on each axis; the clockwise moves only act while it lies on the outer
        /// ring.
        /// </summary>
        private int currentRow;
        private int currentColumn;

        private RollDb _database;

        public bool moveleft = false;
        public bool moveup = false;
        public bool moveright = false;
        public bool movedown = false;

        private int currentPositionIndex;

        private bool reachedFinalMarker = false;

        private int[,] clockwiseMoves =
        {
            { 0, 1 },  // Right
            { 1, 0 },  // Down
            { 0, -1 }, // Left
            { -1, 0 }  // Up
        };

        public MainPage(RollDb database)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because GetFrame reads the grid children that
            // call creates; sender and e are unassigned fields, so both are null here, and
            // Grid_Tapped does not read them.
            Grid_Tapped(sender, e);
            _database = database;

            currentColumn = 10;//index for a player marked at position 10, 10
            currentRow = 10;
            // The page opens with the marker at the bottom-right corner and the first stored roll
            // on show.
            var firstRoll = _database.GetFirstRoll();
            //Sets text to 0 if no rolls have been made or if all have been cleared, else sets to value of first roll
            if (firstRoll != null)
            {
                firstRollEntry.Text = firstRoll.Rollvalue.ToString();
            }
            else
            {
                firstRollEntry.Text = "0";
            }
        }

        /// <summary>
        /// Each cell is looked up with GetFrame, so setup scans every grid child once per cell, 121
        /// times in all.
        /// </summary>
        private void Grid_Tapped(object sender, EventArgs e) //Registers a tap handler on every board square
        {
            for (int row = 0; row <= 10; row++)
            {
                for (int column = 0; column <= 10; column++)
                {
                    var frame = GetFrame(row, column);

                    if (frame != null)
                    {
                        var tapGestureRecognizer = new TapGestureRecognizer();

                        // Row and column are read back from the tapped frame, so each handler acts
                        // on the cell it sits on.
                        tapGestureRecognizer.Tapped += (s, e) =>
                        {
                            var tappedFrame = (Frame)s;
                            var row = Grid.GetRow(tappedFrame);
                            var column = Grid.GetColumn(tappedFrame);

                            SetPlayerMarker(row, column);

                        };

                        frame.GestureRecognizers.Add(tapGestureRecognizer);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first Frame placed in that cell, or null when the cell holds no Frame, in
        /// which case Grid_Tapped attaches no handler there.
        /// </summary>
        private Frame GetFrame(int row, int column)
        {
            foreach (var Child in grid.Children)
            {
                if (grid.GetRow(Child) == row && grid.GetColumn(Child) == column)
                {
                    if (Child is Frame)
                    {
                        return Child as Frame;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// No range check: any tapped cell, including an interior one, becomes the current
        /// position.
        /// </summary>
        private void SetPlayerMarker(int row, int column) //Sets the Marker to the position the player has tapped
        {
            Grid.SetRow(playerMarker, row);
            Grid.SetColumn(playerMarker, column);
            currentColumn = column;
            currentRow = row;
        }

        /// <summary>
        /// Branch order settles the corners: (0,10) falls to the right-column branch and moves
        /// down, (10,10) to the bottom row and moves left, (10,0) to the left column and moves up,
        /// and (0,0) to the top row and moves right.
        /// </summary>
        private void MoveMarkerButton_Clicked(object sender, EventArgs e) //Move Marker by one clockwise
        {

            if (currentRow == 0 && currentColumn >= 0 && currentColumn <= 9)
            {
                int newRow = currentRow;
                int newColumn = currentColumn + 1;

                if (newColumn <= 10)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }
            }
            else if (currentColumn == 10 && currentRow >= 0 && currentRow <= 9)
            {
                int newRow = currentRow + 1;
                int newColumn = currentColumn;

                if (newRow <= 10)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }
            }

            else if (currentRow == 10 && currentColumn >= 0 && currentColumn >= 1)
            {
                int newRow = currentRow;
                int newColumn = currentColumn - 1;

                if (newColumn >= 0)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }
            }

            else if (currentColumn == 0 && currentRow >= 0 && currentRow >= 1)
            {
                int newRow = currentRow - 1;
                int newColumn = currentColumn;

                if (newRow >= 0)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }
            }
        }


        private int[] GetNextMove()
        {
            int[] move = {
                clockwiseMoves[currentPositionIndex, 0],
                clockwiseMoves[currentPositionIndex, 1]
            };

           
            bool isMovingHorizontally = move[0] != 0;
            if (isMovingHorizontally && (currentRow == 0 || currentRow == 10) ||
                !isMovingHorizontally && (currentColumn == 0 || currentColumn == 10))
            {
                currentPositionIndex = (currentPositionIndex + 1) % 4;
                move[0] = clockwiseMoves[currentPositionIndex, 0];
                move[1] = clockwiseMoves[currentPositionIndex, 1];
            }

            return move;
        }

        /// <summary>
        /// Moves along the current edge, and when the roll overshoots that edge it parks the marker
        /// on the corner and recurses with the leftover. Example: from (0,7) a roll of 6 gives
        /// column 13, so the marker goes to (0,10) and the call recurses with 3, which the
        /// right-column branch turns into (3,10).
        /// </summary>
        private void MoveMarkerBy(int numPlaces) // Move Marker X amount of spaces clockwise from last position
        {
           
            if (currentRow == 0 && currentColumn >= 0 && currentColumn <= 9)
            {
                int newRow = currentRow;
                int newColumn = currentColumn + numPlaces;

                if (newColumn <= 10)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }

                else if (newColumn > 10)
                {
                    SetPlayerMarker(0, 10); // turn the corner, then move on by the rest (a round of the board is 40 squares)
                    // Each corner belongs to the next edge's branch, so the recursive call carries
                    // on in the new direction; a leftover of exactly 40 becomes 0 and leaves the
                    // marker on the corner.
                    MoveMarkerBy((newColumn - 10) % 40);
                }
            }

            else if (currentColumn == 10 && currentRow >= 0 && currentRow <= 9)
            {
                int newRow = currentRow + numPlaces;
                int newColumn = currentColumn;

                if (newRow <= 10)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }
                else if (newRow > 10)
                {
                    SetPlayerMarker(10, 10);
                    MoveMarkerBy((newRow - 10) % 40);
                }

            }

            else if (currentRow == 10 && currentColumn >= 0 && currentColumn >= 1)
            {
                int newRow = currentRow;
                int newColumn = currentColumn - numPlaces;

                if (newColumn >= 0)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }

                else if (newColumn < 0)
                {
                    // -newColumn is the leftover past column 0: from (10,2) a roll of 5 gives -3,
                    // so the marker goes to (10,0) and then moves 3 up to (7,0).
                    SetPlayerMarker(10, 0);
                    MoveMarkerBy(-newColumn % 40);
                }

            }

            else if (currentColumn == 0 && currentRow >= 0 && currentRow >= 1)
            {
                int newRow = currentRow - numPlaces;
                int newColumn = currentColumn;

                if (newRow >= 0)
                {
                    SetPlayerMarker(newRow, newColumn);
                    currentRow = newRow; currentColumn = newColumn;
                }

                else if (newRow < 0)
                {
                    SetPlayerMarker(0, 0);
                    // Past row 0 the leftover carries on along the top row, so the recursion
                    // always runs clockwise.
                    MoveMarkerBy(-newRow % 40);
                }
             
            }
        }



        /// <summary>
        /// The roll stays stored here, so pressing again moves the marker by the same value until
        /// ConfirmRollButton_Clicked removes it.
        /// </summary>
        private void ShowNextPositionButton_Clicked(object sender, EventArgs e) // MoveMarkerBy Roll Value 
        {
            var firstRoll = _database.GetFirstRoll();
            if (firstRoll != null)
            {
                var rollvalue = firstRoll.Rollvalue;

                MoveMarkerBy(rollvalue);
            }
        }

        private async void ClearRollsClicked(object sender, EventArgs e)

        {
            // Everything is deleted only after the user answers Yes; the display then shows "0"
            // for no rolls.
            bool answer = await Application.Current.MainPage.DisplayAlert("Confirmation", "Are you sure you want to clear all saved rolls?", "Yes", "No");
            if (answer)
            {
                _database.DeleteAllRolls();
                firstRollEntry.Text = "0";
            }

        }
        private async void ConfirmRollButton_Clicked(object sender, EventArgs e)
        {
            // The roll is read before the dialog, so the one shown when the user confirms is the
            // one deleted.
            Roll firstRoll = _database.GetFirstRoll();
            bool answer = await Application.Current.MainPage.DisplayAlert("Confirmation", "Are you sure you have rolled?", "Yes", "No");
            if (answer)
            {
                if (firstRoll != null)
                {
                    try
                    {
                        _database.DeleteRoll(firstRoll.dID);
                        if (firstRoll != null) // if roll has been confirmed, 2 options can be hit. 1) Next throw has been made, where there are more throws foolowing on, hence I will attempt to retreieve a new roll 2) All rolls have been used
                        {
                            firstRoll = _database.GetFirstRoll();
                            // If no roll is left and GetFirstRoll gives null, reading Rollvalue
                            // throws and the catch below shows "0".
                            firstRollEntry.Text = firstRoll.Rollvalue.ToString();
                        }


                    }
                    catch (Exception) //All rolls have been used, Edge case
                    {
                        firstRollEntry.Text = "0";
                    }

                }
                else
                {
                    firstRollEntry.Text = "0";
                }
            }

        }

        void OnInsertRollClicked(object sender, EventArgs e)
        {
            // Text that is not an integer is ignored and left in the box.
            if (!int.TryParse(rollEntry.Text, out var val))
            {
                return;
            }
            Roll newRoll = new Roll { Rollvalue = val };
            _database.InsertRoll(newRoll);
            // If no previous roll entry exists, then the box clears, hence this...
            if (firstRollEntry.Text == "0")
            {
                // The display shows the first stored roll, so it only changes when it was showing
                // none; later inserts queue behind it.
                firstRollEntry.Text = newRoll.Rollvalue.ToString();
            }
            // The input box is cleared only after a successful insert.
            rollEntry.Text = string.Empty;
        }

    }
}
