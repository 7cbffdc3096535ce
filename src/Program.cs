using System;

namespace cuestion_4
{
    /*
     * Tablero[0,x,x] (muestra todos los datos, minas y numeros contabilizados), mientras que 
     * tablero[1,x,x] es donde el jugador reconocerá los espacios vacíos 
     */
    class Program
    {
        static int nminas = 10;
        static int puntos = 0;
        public static void DibujarTablero(char[,,] tablero, int num)
        {
            // One extra row and column are drawn for the headers, so board index i-1 and j-1 match
            // header labels c00.. and f00...
            for (int i = 0; i < tablero.GetLength(1) + 1; i++)
            {
                Console.WriteLine();
                for (int j = 0; j < tablero.GetLength(2) + 1; j++)
                {
                    if (i == 0)
                    {
                        if (j == 0) Console.Write("    ");
                        else Console.Write("c{0:D2} ", j - 1);
                    }
                    else
                    {
                        if (j == 0) Console.Write("f{0:D2}", i - 1); 
                        else Console.Write("  {0} ", tablero[num, i - 1, j - 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Every layer is filled with '-', which marks a hidden cell on the player board and a free
        /// cell when placing mines on the master board.
        /// </summary>
        public static void InicializarTablero(char[,,] tablero)
        {
            for (int i = 0; i < tablero.GetLength(0); i++)
            {
                for (int j = 0; j < tablero.GetLength(1); j++)
                {
                    for (int k = 0; k < tablero.GetLength(2); k++) tablero[i, j, k] = '-';
                }
            }
        }

        public static void ColocarMinas(char[,,] tablero)
        {
            Random rndMine = new Random();
            int yLen = tablero.GetLength(1);
            int xLen = tablero.GetLength(2);
            int x, y;
            //posicionamiento de minas en la tabla maestra (i=0)
            int cont = 0;
            while (cont < nminas)
            {
                // The mine loop only ends after nminas distinct '-' cells have been marked, so
                // nminas must not exceed the number of cells or it never finishes.
                y = rndMine.Next(0, yLen);
                x = rndMine.Next(0, xLen);
                if (tablero[0, y, x] == '-')
                {
                    tablero[0, y, x] = 'M';
                    cont++;
                }
            }
        }

        public static void ColocarNumeros(char[,,] tablero)
        {
            //colocar numero en funcion de minas colindantes en la tabla i=0
            for (int i = 0; i < tablero.GetLength(1); i++)
            {
                // Both loops use GetLength(1), so the board is assumed square; the neighbour
                // bounds check below relies on the same assumption.
                for (int j = 0; j < tablero.GetLength(1); j++)
                {
                    if (tablero[0, i, j] != 'M')
                    {
                        char contMinas = '0';
                        for (int a = i - 1; a < i + 2; a++)
                        {
                            for (int b = j - 1; b < j + 2; b++)
                            {
                                if (a >= 0 && b >= 0 && a < tablero.GetLength(1) && b < tablero.GetLength(1))
                                {
                                    if (tablero[0, a, b] == 'M') contMinas++;
                                }
                            }
                        }
                        // contMinas starts at the character '0' and is incremented as a char, so
                        // the count is stored as a digit; with at most 8 neighbouring mines it
                        // stays between '0' and '8'.
                        tablero[0, i, j] = contMinas;
                    }
                }
            }
        }
        public static void DestaparRecursivo(char[,,] tablero, int i, int j)
        {
            // The cell is copied from the master board before any check, so a mine is revealed
            // too; Disparo then reads the master board to end the game.
            tablero[1, i, j] = tablero[0, i, j];
            if (tablero[0, i, j] != 'M')
                puntos++;
            // A '0' cell has no adjacent mines, so its neighbours are opened recursively, and the
            // recursion depth can grow with the size of an empty region.
            if (tablero[0, i, j] == '0')
            {
                for (int a = i - 1; a < i + 2; a++)
                {
                    for (int b = j - 1; b < j + 2; b++)
                    {
                        // Only cells still showing '-' are visited, which stops the cascade from
                        // opening a cell twice and keeps puntos counting each safe cell once.
                        if (a >= 0 && b >= 0 && a < tablero.GetLength(1) && b < tablero.GetLength(1)
                            && tablero[1, a, b] == '-')
                        {
                            DestaparRecursivo(tablero, a, b);
                        }
                    }
                }
            }
        }
        public static void Disparo(char[,,] tablero)
        {
            int cortar = 0;
            // The loop runs until a mine is hit or puntos reaches the number of safe cells, which
            // is 10*10-10 = 90 on the default board.
            while (cortar == 0 && puntos<(tablero.GetLength(1) * tablero.GetLength(2) - nminas))
            {
                int casillasSeguras = (tablero.GetLength(1) * tablero.GetLength(2) - nminas);                
                Console.Clear();
                DibujarTablero(tablero, 1);
                Console.Write("\n\nEscoge las cordenadas:\nColumna:");
                bool valida = int.TryParse(Console.ReadLine(), out int a);
                Console.Write("Fila:");
                valida &= int.TryParse(Console.ReadLine(), out int b);                
                // Coordinates are used as [fila, columna], so the column typed first goes to the
                // last index; a value outside the board or text that is no number asks again.
                if (!valida || a < 0 || b < 0 || b >= tablero.GetLength(1) || a >= tablero.GetLength(2))
                    continue;
                if (tablero[1, b, a] == '-')
                    DestaparRecursivo(tablero,b,a);
                if (tablero[0, b, a] == 'M')
                {
                    cortar++;
                    Console.Clear();
                    Console.WriteLine("\n\tGAME OVER\n\n\tHas pulsado una mina");
                }
                else if (puntos==casillasSeguras)
                {
                    Console.Clear();
                    Console.WriteLine("\n\nHAS GANADO\n\nNo has pulsado ninguna mina");
                }
            }
        }
        static void Main(string[] args)
        {
            //Se declara el tablero con 10x10, pero puede cambiarse por cualquier número
            char[,,] tablero = new char[2, 10, 10];
            
            //Se visualiza la introducción del juego
            Console.Write("BIENVENIDO AL BUSCAMINAS");
            Console.WriteLine("\n\nPara ganar, recuerde que su objetivo es despejar todo el tablero, sin pulsar ninguna mina" +
                "\npor el camino. Deberá escoger las coordenadas donde crea que no hay una mina, para destapar." +
                "\nEn caso de que no haya una mina, aparecerá un número en esa casilla, que indicará cuantas minas" +
                "\nhay a su alrededor. Si la casilla donde pulsa, no esta en contacto con ninguna casilla con mina, " +
                "\naparecera un cero, y se destaparán las casillas circundantes, hasta que estén en las " +
                "\ninmediaciones de una mina");
            
            Console.WriteLine("\n\n\nPulse para continuar...");

            //inicializa el tablero llenando todas las posiciones de '-'
            InicializarTablero(tablero);

            //colocacion de 10 minas sin repetir en cualquier posicion del tablero
            ColocarMinas(tablero);

            Console.WriteLine();

            //coloca en cada posicion de tablero que no sea una mina, un número en función de las minas colindantes al mismo
            ColocarNumeros(tablero);
            Console.ReadKey();

            //función para disparar y destapar los bloques en cascada si es necesario
            Disparo(tablero);

            //dibuja el tablero del jugador (tablero[1, x, x]) y el tablero maestro con números y minas (tablero[0, x, x])
            DibujarTablero(tablero, 1);
            Console.WriteLine("");
            DibujarTablero(tablero, 0);
            Console.Write("\n\n\nPulse para continuar...");
            Console.ReadKey();
        }
    }
}
