/*
 * Wraps a member payload and builds its connection loads on first request. Top-level general
 * distributed loads that have no sub-loads, plus every nested sub-load, are converted and then
 * consolidated against the member length; the result is cached and reused by later calls.
 */
using System.Collections.Generic;
using System.Linq;
using QualaRio.Interfaces;
using QualaRio.Utils;
using AlveRen;
using RenteVio;

namespace QualaRio.Models
{
  public class MemberModel
  {
    public MemberPayload Payload { get; private set; }

    public MemberModel(MemberPayload payload)
    {
      Payload = payload;
    }

    /// <summary>
    /// Stays null until the first GetLoads call, so later changes to Payload do not reach an
    /// already built list.
    /// </summary>
    List<IConnectionLoad> Loads;
    internal List<IConnectionLoad> GetLoads()
    {
      if (Loads == null)
      {
        Loads = new List<IConnectionLoad>();
        var generics = Payload.loadColl.Where(x => x.category == GenericLoadCategory.GeneralDistributed && x.loadColl.Count == 0).ToList();
        generics.AddRange(Payload.loadColl.SelectMany(x => x.loadColl));

        foreach (var l in generics)
        {
          Loads.Add((IConnectionLoad)PayloadAdapter.ConvertLoad(l));
        }

        var length = Payload.horizontalMemberPayload != null ? Payload.horizontalMemberPayload.length : Payload.verticalMemberPayload.length;
        Loads = LoadUtils.ConsolidateLormenixSnowWindLoads(Loads, length);
      }
      return Loads;
    }
  }
}
