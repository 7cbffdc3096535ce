/*
 * Tests the minesweeper Program through its static methods on a 2x10x10 char board. Layer 0 holds
 * mines ('M') and neighbour counts, and layer 1 is the player's view, which starts as '-'. Console
 * output is captured in a StringWriter and shots are fed through a StringReader, so each test
 * drives Disparo as a player would and then checks the printed text and both layers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The console and Program's static puntos are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cuestion_4.Tests
{
    public class ProgramTests
    {
        public ProgramTests()
        {
            // puntos counts the safe cells opened and is never reset by Program: each test starts a new game.
            typeof(Program).GetField("puntos", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        }

        // Sets up the board as Main does.
        static char[,,] NuevoTablero()
        {
            char[,,] tablero = new char[2, 10, 10];
            Program.InicializarTablero(tablero);
            // Counts come from the mines already on the board, so ColocarNumeros has to run after
            // ColocarMinas. Program chooses where the mines go, so the tests read their positions
            // from layer 0.
            Program.ColocarMinas(tablero);
            Program.ColocarNumeros(tablero);
            return tablero;
        }

        // Each shot is "columna,fila"; returns what Disparo printed.
        static string Disparar(char[,,] tablero, params string[] disparos)
        {
            var salida = new StringWriter();
            Console.SetOut(salida);
            // Each shot becomes two input lines, column first and then row, so "7,3" is read as 7
            // and then 3.
            Console.SetIn(new StringReader(string.Concat(disparos.Select(d => d.Replace(',', '\n') + "\n"))));
            Program.Disparo(tablero);
            return salida.ToString();
        }

        static int MinasAlrededor(char[,,] tablero, int i, int j)
        {
            int minas = 0;
            // Scans the 3x3 block clamped to 0..9, so a corner checks only 4 cells. The centre
            // cell is included, which matters only for mines, and callers skip those.
            for (int a = Math.Max(i - 1, 0); a <= Math.Min(i + 1, 9); a++)
                for (int b = Math.Max(j - 1, 0); b <= Math.Min(j + 1, 9); b++)
                    if (tablero[0, a, b] == 'M') minas++;
            return minas;
        }

        [Fact]
        public void Start_PlacesTenMinesAndTheirCountsAndHidesThePlayerBoard()
        {
            char[,,] tablero = NuevoTablero();
            int minas = 0;
            for (int i = 0; i < 10; i++)
                for (int j = 0; j < 10; j++)
                {
                    Assert.Equal('-', tablero[1, i, j]);
                    // Every safe cell must hold its count as a digit, so two neighbouring mines
                    // must give '2'.
                    if (tablero[0, i, j] == 'M') minas++;
                    else Assert.Equal((char)('0' + MinasAlrededor(tablero, i, j)), tablero[0, i, j]);
                }
            Assert.Equal(10, minas);
        }

        [Fact]
        public void Shoot_OpensTheEmptyRegionAndItsBorderOnly_AndAShotOnAnOpenCellChangesNothing()
        {
            char[,,] tablero = new char[2, 10, 10];
            Program.InicializarTablero(tablero);
            // Mines around the corner (0,0), which no '0' touches, and along row 9 up to column 6.
            foreach (var (f, c) in new[] { (0, 1), (1, 0), (1, 1), (9, 0), (9, 1), (9, 2), (9, 3), (9, 4), (9, 5), (9, 6) })
                tablero[0, f, c] = 'M';
            Program.ColocarNumeros(tablero);

            // Text and a row off the board are asked again. The first real shot opens 89 of the 90 safe
            // cells; counting the open cell again would reach 90 and win.
            string salida = Disparar(tablero, "x,5", "5,10", "5,5", "5,5", "1,0");

            // The missing win message shows that the second shot on an already open cell added no
            // points.
            Assert.DoesNotContain("HAS GANADO", salida);
            Assert.Contains("GAME OVER", salida);
            for (int i = 0; i < 10; i++)
                for (int j = 0; j < 10; j++)
                {
                    // Every safe cell is open except the walled-off corner (0,0). The mine at row
                    // 0, column 1 that the last shot hit is also shown, as 'M'.
                    bool abierta = tablero[0, i, j] != 'M' && (i, j) != (0, 0) || (i, j) == (0, 1);
                    Assert.Equal(abierta ? tablero[0, i, j] : '-', tablero[1, i, j]);
                }
        }

        [Fact]
        public void Lose_AShotOnAMinePrintsGameOver()
        {
            char[,,] tablero = NuevoTablero();
            // n is row-major, so n = 37 is row 3, column 7, and it is sent as "7,3".
            int celda = Enumerable.Range(0, 100).First(n => tablero[0, n / 10, n % 10] == 'M');

            string salida = Disparar(tablero, $"{celda % 10},{celda / 10}");

            Assert.Contains("GAME OVER", salida);
            Assert.Contains("Has pulsado una mina", salida);
            Assert.Equal('M', tablero[1, celda / 10, celda % 10]);
        }

        [Fact]
        public void Win_ShotsOnEverySafeCellPrintHasGanado()
        {
            char[,,] tablero = NuevoTablero();
            // Shots go in row-major order, and a cell may already be open after an earlier shot
            // spread. Reaching the win therefore depends on each safe cell being counted only
            // once.
            string[] seguras = Enumerable.Range(0, 100).Where(n => tablero[0, n / 10, n % 10] != 'M')
                .Select(n => $"{n % 10},{n / 10}").ToArray();

            string salida = Disparar(tablero, seguras);

            Assert.Contains("HAS GANADO", salida);
            Assert.DoesNotContain("GAME OVER", salida);
        }

        [Fact]
        public void End_DibujarTableroPrintsTheHeadersAndTheChosenLayer()
        {
            char[,,] tablero = new char[2, 10, 10];
            Program.InicializarTablero(tablero);
            tablero[0, 3, 7] = 'M';
            var salida = new StringWriter();
            Console.SetOut(salida);

            Program.DibujarTablero(tablero, 0);

            string[] lineas = salida.ToString().Split(Environment.NewLine);
            Assert.Equal("    " + string.Concat(Enumerable.Range(0, 10).Select(c => $"c{c:D2} ")), lineas[1]);
            // Index 1 is the column header and row f03 sits at index 5. Layer 0 prints the planted
            // 'M' in column 7 and the '-' that InicializarTablero left in every other cell.
            Assert.Equal("f03" + string.Concat(Enumerable.Range(0, 10).Select(c => c == 7 ? "  M " : "  - ")), lineas[5]);
            Assert.Equal(12, lineas.Length);
        }
    }
}
