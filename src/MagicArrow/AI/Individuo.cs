namespace MagicArrow.AI
{
    using System;

    /// <summary>
    /// One candidate board plus its fitness, computed once when it is built.
    /// </summary>
    public class Individuo
    {
        /// <summary>
        /// Shared by all copies for mutation, separate from the generator passed for random boards.
        /// </summary>
        private static Random rndIndividuo = new Random();

        /// <summary>
        /// Coleção de elementos que determina a estrutura física
        /// de um indivíduo
        /// </summary>
        public Elemento[,] Genes { get; private set; }

        /// <summary>
        /// Indica o valor de aptidão do indivíduo
        /// </summary>
        public int Aptidao { get; private set; }

        /// <summary>
        /// Cria um novo indivíduo aleatório, de acordo com uma informação
        /// de quantidade de genes indivíduais e um controlador de números
        /// randomicos
        /// </summary>
        /// <param name="NumGenes"></param>
        public Individuo(int NumGenesRow, int NumGenesColumn, Random prndIndividuo)
        {
            //Cria o vetor de elementos do indivíduo
            this.Genes = new Elemento[NumGenesRow,NumGenesColumn];

            //Um busy object df para gerar número
            if (prndIndividuo == null)
                prndIndividuo = new Random();

            //Lista de elementos válidos para o indivíduo
            Elemento[] Elementos = AGArena.ElementosTipo;

            for (int row = 0; row < NumGenesRow; row++)
            {
                for (int col = 0; col < NumGenesColumn; col++)
                {
                    //Determina o gene de maneira randomica                    
                    this.Genes[row,col] = (Elemento)Elementos[prndIndividuo.Next(Elementos.Length)].Clone();
                }
            }

            GerarAptidao();
        }


        /// <summary>
        /// Scores new cells of the given types, so the parent's array and cells are not changed.
        /// </summary>
        public Individuo(Elemento[,] pGenes)
        {
            //Guarda os genes do indivíduo [Cria um indivíduo inteiro]
            this.Genes = new Elemento[pGenes.GetLength(0), pGenes.GetLength(1)];
            for (int row = 0; row < pGenes.GetLength(0); row++)
                for (int col = 0; col < pGenes.GetLength(1); col++)
                    this.Genes[row, col] = new Elemento(pGenes[row, col].enMovementType);

            //Neste ponto, é realizado a mutação do indíviduo, mas esta mutação
            //é complexa e pode ser definida de diversas maneiras. No caso do exercício
            //seleciona-se uma posição randomicamente e a muda o sentido da célula

            if (rndIndividuo.NextDouble() <= AGArena.TaxaDeMutacao)
            {
                // The cells other than the mutated one are this individual's own, copied above.
                Elemento[,] Elementos = new Elemento[this.Genes.GetLength(0), this.Genes.GetLength(1)];

                //Selecionando a linha e a coluna da matrix para aplicar a mutação [Sorteio]
                int rowMutacao = rndIndividuo.Next(Genes.GetLength(0));
                int colMutacao = rndIndividuo.Next(Genes.GetLength(1));

                for (int row = 0; row < Genes.GetLength(0); row++)
                {
                    for (int col = 0; col < Genes.GetLength(1); col++)
                    {
                        if (rowMutacao == row && colMutacao == col)
                        {
                            
                            // The new tile can be the same type as the old one, so a mutation may
                            // change nothing.
                            Elementos[row,col] = (Elemento)AGArena.ElementosTipo[rndIndividuo.Next(AGArena.ElementosTipo.Length)].Clone();
                        }
                        else
                        { 
                            Elementos[row,col] = Genes[row,col]; 
                        }

                        // Resets every cell so GerarAptidao scores the whole board.
                        Elementos[row, col].AptidaoContabilizada = false;
                        Elementos[row, col].Aptidao = 0; 
                    }
                }

                Genes = Elementos;
            }

            GerarAptidao();
        }


        /// <summary>
        /// Determina o valor de aptidão do indivíduo dependendo de sua 
        /// caracterísitca física [genes]
        /// </summary>
        private void GerarAptidao()
        {
            // The path lengths of all uncounted starts are added up, a total for the board.
            int tmpAptidao = 0;           
            int totalAptidao = 0;

            for (int row = 0; row < this.Genes.GetLength(0); row++)
            {                
                for (int col = 0; col < this.Genes.GetLength(1); col++)
                {
                    //Processa somente as células ainda não contabilizadas, quando uma celula é pesquisada
                    // automaticamente é contabilizada para a próxima verificação.
                    Elemento elementoTmp = Genes[row,col];

                    // Skips cells already reached by an earlier path, so no cell is counted twice.
                    if (!elementoTmp.AptidaoContabilizada)
                    {
                        tmpAptidao = 0;
                        elementoTmp.AptidaoContabilizada = true;

                        // ref is only used for reading here; the value of elementoTmp is not
                        // replaced.
                        tmpAptidao += ProcurarElementoSeguinte(ref elementoTmp, row, col);
                        elementoTmp.Aptidao = tmpAptidao + 1;
                        totalAptidao += tmpAptidao;
                    }
                }
            }

            this.Aptidao = totalAptidao;
        }


        /// <summary>
        /// Funcao pesquisa a proximo elemento no sentido das setas de acordo com 
        /// o tipo de movimento definido no elemento atual  
        /// </summary>
        /// <param name="elemento">Elemento que iniciara a busca</param>
        /// <param name="row">Linha da matrix onde esta o elemento</param>
        /// <param name="col">Coluna da matrix onde esta o elemento</param>
        private int ProcurarElementoSeguinte(ref Elemento elemento, int row, int col)
        {
            int tmpAptidao = 0; 
            int NextRow = 0;
            int NextCol = 0;

            // Default tile types return the same position. That cell is already marked, so the
            // walk stops and does not loop.
            CalculateNextArrayPosition(row, col, elemento.enMovementType, out NextRow, out NextCol);

            //Valida se a proxima posicao nao extrapolou o limite do array

            if ((NextRow >= 0 && NextRow < Genes.GetLength(0)) && (NextCol >= 0 && NextCol < Genes.GetLength(1)))
            {
                Elemento elementoTmp = Genes[NextRow, NextCol];

                // Marking before recursing ends cycles: coming back to a marked cell returns its
                // stored length instead of recursing again.
                if (!elementoTmp.AptidaoContabilizada)
                {
                    elementoTmp.AptidaoContabilizada = true;

                    tmpAptidao += ProcurarElementoSeguinte(ref elementoTmp, NextRow, NextCol);

                    // Counts this cell. For a chain A→B→C leaving the board, C=1, B=2 and A gets
                    // 2+1=3.
                    tmpAptidao += 1;
                    elementoTmp.Aptidao = tmpAptidao;
                }
                else
                {
                    // Merging into a counted path reuses its length; inside an unfinished cycle
                    // that value is still 0.
                    tmpAptidao = elementoTmp.Aptidao;
                }                
            }

            return tmpAptidao;
        }


        /// <summary>
        /// Row grows downward and column grows to the right; diagonal moves change both by one.
        /// </summary>
        private void CalculateNextArrayPosition(int LineY, int ColumnX, MagicArrow.Common.Tile.TileType MovementType, out int NextRowY, out int NextColX)
        {
            switch (MovementType)
            {
                case MagicArrow.Common.Tile.TileType.eMoveDown:
                    NextColX = ColumnX;
                    NextRowY = LineY + 1;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveDownRight:
                    NextColX = ColumnX + 1;
                    NextRowY = LineY + 1;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveRight:
                    NextColX = ColumnX + 1;
                    NextRowY = LineY;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveUpRight:
                    NextColX = ColumnX + 1;
                    NextRowY = LineY - 1;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveUp:
                    NextColX = ColumnX;
                    NextRowY = LineY - 1;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveUpLeft:
                    NextColX = ColumnX - 1;
                    NextRowY = LineY - 1;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveLeft:
                    NextColX = ColumnX - 1;
                    NextRowY = LineY;
                    break;
                case MagicArrow.Common.Tile.TileType.eMoveDownLeft:
                    NextColX = ColumnX - 1;
                    NextRowY = LineY + 1;
                    break;
                default:
                    NextColX = ColumnX;
                    NextRowY = LineY;
                    break;
            }
        }

    }
}
