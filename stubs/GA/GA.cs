// Stand-in for the genetic-algorithm library (classes GA and Genome, not served) that WelbeLor's
// calculate_ga_solution and GenomeComparer call: a plain generational GA over genomes of values
// in [0, 1], fitness maximised, roulette-wheel parents, single-point crossover, uniform mutation,
// the best genome kept when Elitism is set; Go stops early once the best fitness reaches the
// acceptance value. Compiled into WelbeLor (it names WelbeLor's GAFunction delegate).
using System;
using System.Collections;

namespace WelbeLor
{
    public class Genome
    {
        public double[] Genes;
        public double Fitness;

        public Genome(int length, Random random)
        {
            Genes = new double[length];
            for (int i = 0; i < length; i++)
                Genes[i] = random.NextDouble();
        }
    }

    public class GA
    {
        readonly double crossoverRate, mutationRate, fitnessAccept;
        readonly int populationSize, generations, genomeSize;
        readonly Random random = new Random();
        ArrayList population = new ArrayList();

        public GAFunction FitnessFunction;
        public bool Elitism;

        public GA(double crossoverRate, double mutationRate, int populationSize, int generations, int genomeSize, double fitnessAccept)
        {
            this.crossoverRate = crossoverRate;
            this.mutationRate = mutationRate;
            this.populationSize = populationSize;
            this.generations = generations;
            this.genomeSize = genomeSize;
            this.fitnessAccept = fitnessAccept;
        }

        public void Go()
        {
            population = new ArrayList();
            for (int i = 0; i < populationSize; i++)
                population.Add(new Genome(genomeSize, random));
            Rank();
            for (int g = 0; g < generations && Best().Fitness < fitnessAccept; g++)
            {
                ArrayList next = new ArrayList();
                if (Elitism)
                    next.Add(Best());
                while (next.Count < populationSize)
                {
                    Genome child1 = Copy(Parent()), child2 = Copy(Parent());
                    if (random.NextDouble() < crossoverRate && genomeSize > 1)
                    {
                        int cut = random.Next(1, genomeSize);
                        for (int i = cut; i < genomeSize; i++)
                        {
                            double t = child1.Genes[i];
                            child1.Genes[i] = child2.Genes[i];
                            child2.Genes[i] = t;
                        }
                    }
                    next.Add(Mutate(child1));
                    if (next.Count < populationSize)
                        next.Add(Mutate(child2));
                }
                population = next;
                Rank();
            }
        }

        public void GetBest(out double[] values, out double fitness)
        {
            Genome g = Best();
            values = (double[])g.Genes.Clone();
            fitness = g.Fitness;
        }

        public void GetWorst(out double[] values, out double fitness)
        {
            Genome g = (Genome)population[0];
            values = (double[])g.Genes.Clone();
            fitness = g.Fitness;
        }

        /// <summary>Scores every genome and sorts the population by ascending fitness.</summary>
        void Rank()
        {
            foreach (Genome g in population)
                g.Fitness = FitnessFunction(g.Genes);
            population.Sort(new GenomeComparer());
        }

        Genome Best()
        {
            return (Genome)population[population.Count - 1];
        }

        /// <summary>A genome drawn with a chance in proportion to its fitness (negative fitness counts as none).</summary>
        Genome Parent()
        {
            double total = 0;
            foreach (Genome g in population)
                total += Math.Max(g.Fitness, 0);
            double pick = random.NextDouble() * total;
            foreach (Genome g in population)
            {
                pick -= Math.Max(g.Fitness, 0);
                if (pick <= 0 && total > 0)
                    return g;
            }
            return (Genome)population[random.Next(population.Count)];
        }

        Genome Copy(Genome g)
        {
            Genome c = new Genome(genomeSize, random);
            Array.Copy(g.Genes, c.Genes, genomeSize);
            return c;
        }

        Genome Mutate(Genome g)
        {
            for (int i = 0; i < genomeSize; i++)
                if (random.NextDouble() < mutationRate)
                    g.Genes[i] = random.NextDouble();
            return g;
        }
    }
}
