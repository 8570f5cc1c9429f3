using MagicArrow.Common;
using System;
using System.Linq;

namespace MagicArrow.AI
{
    /// <summary>
    /// Fixed-size array of individuals; empty slots are null until filled.
    /// </summary>
    public class Populacao
    {
        /// <summary>
        /// Coleção de indivíduos da população
        /// </summary>
        public Individuo[] Individuos { get; private set; }

        /// <summary>
        /// Quantidade total de indíviduos que a população pode concentrar
        /// </summary>
        public int TamPopulacao { get; private set; }

        /// <summary>
        /// Builds a full random population. All individuals share one Random so they don't repeat
        /// the same boards.
        /// </summary>
        public Populacao(int NumGenesRow, int NumGenesCol, int pTamPopulacao)
        {
            //Guarda a informação de quantidade de indivíduos da população
            this.TamPopulacao = pTamPopulacao;
            //Cria uma nova população
            this.Individuos = new Individuo[this.TamPopulacao];

            //Cria um controle de número randomico para geração de
            //sequência de num aleatórios
            Random rndPopulacao = new Random();
            //Cria os indivíduos da população
            for (int i = 0; i < this.Individuos.Length; i++)
            {
                //Cria um individuo e guarda na coleção de indivíduos
                this.Individuos[i] = new Individuo(NumGenesRow, NumGenesCol, rndPopulacao);
            }
        }

        /// <summary>
        /// Cria uma população de indivíduos em branco.
        /// Note que este método não cria os indivíduos(que farão parte
        /// da população criada), ese papel cabe ao método setIndividuo(Individuo).
        /// A utilidade imediata deste método é criar populações temporárias.
        /// </summary>
        /// <param name="pTamPopulacao"></param>
        public Populacao(int pTamPopulacao)
        {
            // New arrays already hold null; the loop only makes that explicit for the empty-slot
            // rule.
            this.TamPopulacao = pTamPopulacao;
            this.Individuos = new Individuo[this.TamPopulacao];
            for (int i = 0; i < this.Individuos.Length; i++)
            {
                this.Individuos[i] = null;
            }
        }

        /// <summary>
        /// Responsável por garavar um indivíduo na população
        /// </summary>
        /// <param name="pIndividuo"></param>
        public void SetIndividuo(Individuo pIndividuo, int Posicao)
        {
            this.Individuos[Posicao] = pIndividuo;
        }

        /// <summary>
        /// Responsável por garavar um indivíduo na população
        /// em sua primeira posição vazia [==null]
        /// </summary>
        /// <param name="pIndividuo"></param>
        public void SetIndividuo(Individuo pIndividuo)
        {
            // Fills the first null slot; if none is left the individual is silently dropped.
            for (int i = 0; i < this.Individuos.Length; i++)
            {
                if (this.Individuos[i] == null)
                {
                    this.Individuos[i] = pIndividuo;
                    break;
                }
            }
        }

        /// <summary>
        /// Verifica se a população tem uma solução para o problema, ou seja,
        /// se há um indivíduo que tenha aptidão máxima.
        /// </summary>
        /// <returns></returns>
        public bool TemSolucao(int Solucao)
        {
            // Never reports a solution whatever the argument, so callers stop only on their
            // generation limit.
            return false;
        }

        /// <summary>
        /// Ordena a população de acordo com a aptidão de seus indivíduos
        /// </summary>
        public void OrdenaPopulacao()
        {
            // Sorts best first. A null slot would throw here, so the population must be full
            // before sorting.
            this.Individuos = this.Individuos.OrderByDescending(o => o.Aptidao).ToArray();
        }

        /// <summary>
        /// Retorna a quantidade de indivíduos da população
        /// </summary>
        /// <returns></returns>
        public int GetNumIndividuos()
        {
            // Counts the filled slots, not the array size.
            return this.Individuos.Where(w => w != null).Count();
        }

    }
}
