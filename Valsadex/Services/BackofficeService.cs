/*
 * Maintains the postal number register through the postal number repository. It bulk-imports the
 * register from a tab-separated file beside the application and answers lookups by Kommunenavn.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Services;

public class BackofficeService
{
    private readonly IPostNumberRepository postNumberRepository;

    public BackofficeService(IPostNumberRepository postNumberRepository)
    {
        this.postNumberRepository = postNumberRepository;
    }

    public async Task UpdateAllPostNumbersFromFile()
    {
        // The file is read from the application's base directory, so it must be deployed next to
        // the binaries.
        var lines = await File.ReadAllLinesAsync(Path.Combine(AppContext.BaseDirectory, "Postnummerregister.txt"));
        // Blank lines are skipped. Every other line needs at least five tab-separated columns, or
        // the column indexing throws.
        var postNumbers = lines.Where(line => line.Length > 0).Select(line => line.Split('\t')).Select(columns => new PostNumber
        {
            Number = columns[0],
            Poststed = columns[1],
            Kommunenummer = columns[2],
            Kommunenavn = columns[3],
            Kategori = columns[4]
        });
        // All parsed rows go in as new documents in one batch insert; existing rows are left in
        // place.
        await postNumberRepository.Add(postNumbers);
    }

    public async Task<List<PostNumber>> GetPostNumbersByKommuneNavn(string kommunenavn)
    {
        return await postNumberRepository.Find(p => p.Kommunenavn == kommunenavn);
    }

    public async Task<List<string>> GetKommuneNavnGrouped()
    {
        // Loads every postal number, then returns each distinct Kommunenavn once, sorted in the
        // default string order.
        return (await postNumberRepository.GetAll()).Select(p => p.Kommunenavn).Distinct().Order().ToList();
    }
}
