// Stand-in written for this project: the journal of the replacement ClcCs library (the real library can't be had).
// journal.txt in the journal folder (setJournalDir) holds one approved transaction a line as tab-separated
// Key=Value fields; a line with Batch=N (setBatchNum) starts a new batch, so the lines after the last such line
// are the current batch and those between it and the one before are the previous batch. cards.txt beside it
// holds the stored cards the same way, their session values under keys starting "ses:".
// Finalized rule: an auth stays unfinalized until addTip2 completes it; every other transaction is finalized.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rec = System.Collections.Generic.Dictionary<string, string>;

namespace ClcCs
{
    class Journal
    {
        public readonly string Dir;
        public readonly List<Rec> Lines, Cards;

        public Journal(string dir)
        {
            Dir = Directory.CreateDirectory(dir).FullName;
            Lines = Read("journal.txt");
            Cards = Read("cards.txt");
        }

        List<Rec> Read(string name)
        {
            string f = Path.Combine(Dir, name);
            if (!File.Exists(f))
                return new List<Rec>();
            return File.ReadAllLines(f).Where(l => l != "")
                .Select(l => l.Split('\t').Select(kv => kv.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""))
                .ToList();
        }

        void Write(string name, List<Rec> recs) =>
            File.WriteAllLines(Path.Combine(Dir, name), recs.Select(r => string.Join("\t", r.Select(p => p.Key + "=" + p.Value))));

        public void Save()
        {
            Write("journal.txt", Lines);
            Write("cards.txt", Cards);
        }

        public IEnumerable<Rec> Trans => Lines.Where(l => l.ContainsKey("TransId"));

        public Rec Find(uint transId) => Trans.FirstOrDefault(l => l["TransId"] == transId.ToString());

        public uint NextId => Trans.Select(l => uint.Parse(l["TransId"])).DefaultIfEmpty(0u).Max() + 1;

        public List<Rec> Batch(bool current)
        {
            var batches = new List<List<Rec>> { new List<Rec>() };
            foreach (var l in Lines)
                if (l.ContainsKey("Batch")) batches.Add(new List<Rec>()); else batches[batches.Count - 1].Add(l);
            return current ? batches[batches.Count - 1] : batches.Count > 1 ? batches[batches.Count - 2] : new List<Rec>();
        }

        // The balance of an account: what its records put on the card less what they took off it.
        public long Balance(string account) =>
            Trans.Where(r => Get(r, "Account") == account).Sum(r => Processor.Sign(Get(r, "TransType"), true) * Num(r, "Amount"));

        public static string Get(Rec r, string key) => r.TryGetValue(key, out string v) ? v : "";

        public static long Num(Rec r, string key)
        {
            long.TryParse(Get(r, key), out long n);
            return n;
        }
    }
}
