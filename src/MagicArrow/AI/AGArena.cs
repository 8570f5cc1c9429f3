using MagicArrow.Common;
using System;

namespace MagicArrow.AI
{
    /// <summary>
    /// Static genetic search over boards of arrow tiles; the tile set and both rates are shared
    /// statics read by Individuo, so only one search can run at a time.
    /// </summary>
    public class AGArena
    {
        //Informações para seleção e crossover...
        private static Random rCrossover = new Random();
        /// <summary>
        /// Each stage draws from its own generator, all seeded at class load.
        /// </summary>
        private static Random rSelecaoTorneio = new Random();
        private static Random rNovaGeracao = new Random();
        public static string Solucao { get; set; }
        /// <summary>
        /// Recebe o valor de 0.1 a 1 que representa a porcentagem de crossover
        /// </summary>
        public static double TaxaDeCrossover { get; set; }

        /// <summary>
        /// Recebe o valor de 0..1 que represnta a porcentagem de mutação
        /// </summary>
        public static double TaxaDeMutacao { get; set; }

        /// <summary>
        /// Lista de elementos do tabuleiro
        /// </summary>
        internal static Elemento[] ElementosTipo { get; set; }


        /// <summary>
        /// Returns the genes of the best board after NumMaxGeracoes generations; with zero
        /// generations it returns an unsorted board from the first population. Imprimir is
        /// not read.
        /// </summary>
        public static Elemento[,] GerarPopulacao(Elemento[] ElementoTipos, int NumRows, int NumCols, int NumMaxGeracoes, int TamPop, bool Elitismo, bool Imprimir)
        {
            bool foundSolution = false;
            int generation = 0;

            // Both rates are reset on every call, so values set beforehand are overwritten.
            TaxaDeCrossover = 0.6;  //=> Valores default...
            TaxaDeMutacao = 0.3;

            // Must be set before the first Populacao is built, because new individuals pick their
            // tiles from this array.
            ElementosTipo = ElementoTipos;

            //Cria a população inicial...
            Populacao pop = new Populacao(NumRows, NumCols, TamPop);

            // TemSolucao always returns false, so the loop runs for the full NumMaxGeracoes.
            while (foundSolution == false && generation < NumMaxGeracoes)
            {

                generation++;

                //Regera a população...
                pop = NovaGeracao(pop, Elitismo);
                foundSolution = pop.TemSolucao(3);

            }

            // Index 0 is the fittest board because NovaGeracao sorts before returning.
            return pop.Individuos[0].Genes;
        }


        /// <summary>
        /// Builds the next generation: the optional elite copy, then pairs of children until full,
        /// sorted best first.
        /// </summary>
        public static Populacao NovaGeracao(Populacao pPopulacao, bool Elitismo)
        {
            Populacao populacao = new Populacao(pPopulacao.TamPopulacao);

            if (Elitismo)
            {
                //Ordena a população de maneira a permitir o a colocação do
                //melhor indivíduo na nova geração(se assim se decidiu)
                pPopulacao.OrdenaPopulacao();
                //Coloca o melhor indivíduo na nova geração
                populacao.SetIndividuo(pPopulacao.Individuos[0]);
            }

            // Children come in pairs and SetIndividuo drops any child once the array is full, so
            // with an odd remaining count the second child is lost.
            while (populacao.GetNumIndividuos() < populacao.TamPopulacao)
            {
                //Escolhe dois individuos aleatórios pelo método do torneio
                Individuo[] individuosPais = SelecaoTorneio(pPopulacao);

                //Variável que irá guardar os filhos resultantes do crossover
                Individuo[] individuosFilhos = new Individuo[2];
                //Cria os filhos
                if (rNovaGeracao.NextDouble() <= TaxaDeCrossover)
                {
                    //Cria os filhos com crossover
                    individuosFilhos = Crossover(individuosPais[1], individuosPais[0]);
                }
                else
                {
                    //Cria os filhos com cópia dos pais
                    individuosFilhos[0] = new Individuo(individuosPais[0].Genes);
                    // Each copy scores cells of its own, so the parent's cells are not changed.
                    individuosFilhos[1] = new Individuo(individuosPais[1].Genes);
                }
                //Coloca os filhos da nova geração
                populacao.SetIndividuo(individuosFilhos[0]);
                populacao.SetIndividuo(individuosFilhos[1]);
            }
            //Ordena a população de acordo com a sua aptidão
            populacao.OrdenaPopulacao();
            return populacao;
        }

        /// <summary>
        /// Swaps a rectangle of cells between two boards. Both corners stay in the first half; for
        /// 5 rows CrossoverRow1 is 0..2 and CrossoverRow2 is CrossoverRow1..2.
        /// </summary>
        private static Individuo[] Crossover(Individuo individuo1, Individuo individuo2)
        {
            Individuo[] filhos = new Individuo[2];

            int CrossoverRow1 = rCrossover.Next((int)Math.Ceiling(individuo1.Genes.GetLength(0) / 2d));
            // Next(min, max) excludes max, so when CrossoverRow1 is already the last allowed index
            // it returns CrossoverRow1 itself.
            int CrossoverRow2 = rCrossover.Next(CrossoverRow1, (int)Math.Ceiling(individuo1.Genes.GetLength(0) / 2d));
            int CrossoverCol1 = rCrossover.Next((int)Math.Ceiling(individuo1.Genes.GetLength(1) / 2d));
            int CrossoverCol2 = rCrossover.Next(CrossoverCol1, (int)Math.Ceiling(individuo1.Genes.GetLength(1) / 2d));


            Elemento[,] elementos1 = individuo1.Genes;
            Elemento[,] elementos2 = individuo2.Genes;

            // Shallow clones: children get new arrays but hold the same Elemento objects as the
            // parents.
            Elemento[,] elementosFilho1 = (Elemento[,])elementos1.Clone();
            Elemento[,] elementosFilho2 = (Elemento[,])elementos2.Clone();

            for (int i = 0; i < elementos1.GetLength(0); i++)
            {
                //Valida se a posição da matrix será repassada para os filhos
                if (i >= CrossoverRow1 && i <= CrossoverRow2)
                {
                    for (int j = 0; j < elementos1.GetLength(1); j++)
                    {
                        //Valida se será repassado os genes da linha atual
                        if(j >= CrossoverCol1 && j <= CrossoverCol2)
                        {
			                // Coloca os elementos selecionados no crossover...
                            elementosFilho1[i, j] = elementos2[i, j];
                            elementosFilho2[i, j] = elementos1[i, j];
                        }
                    }
                }
            }

            filhos[0] = new Individuo(elementosFilho1);
            filhos[1] = new Individuo(elementosFilho2);

            return filhos;
        }

        /// <summary>
        /// Tournament of three random picks, which may repeat; the two fittest become the parents.
        /// </summary>
        private static Individuo[] SelecaoTorneio(Populacao pPopulacao)
        {
            // Forma outra população para submeter ao torneio a fim de rankear os indivíduos mais fortes para crossover...
            Populacao populacao = new Populacao(3);

            //Seleciona aleatoriamente 3 indivíduos da população pPopulacao
            populacao.SetIndividuo(pPopulacao.Individuos[rSelecaoTorneio.Next(pPopulacao.TamPopulacao)]);
            populacao.SetIndividuo(pPopulacao.Individuos[rSelecaoTorneio.Next(pPopulacao.TamPopulacao)]);
            populacao.SetIndividuo(pPopulacao.Individuos[rSelecaoTorneio.Next(pPopulacao.TamPopulacao)]);

            //Ordena a população de acordo com a sua aptidão
            populacao.OrdenaPopulacao();

            //Cria um vetor de individuos com os 2 melhores individuos
            // e retorna-o como a resposta
            Individuo[] individuos = new Individuo[2];
            individuos[0] = populacao.Individuos[0];
            individuos[1] = populacao.Individuos[1];
            return individuos;
        }


    }
}
