/*
 * Keeps one running TelvorixState of product and supply templates, active supplies, running lanes,
 * the latest stop registration and inkjet texts. Initialize loads a full snapshot, replacing lists
 * for the parts present and keeping only lanes whose supply was just loaded. ProcessEvent then
 * merges incremental messages, dispatching on runtime type. Supplies can be flagged as stopping,
 * move to stopped and drop out when a SupplyActual omits them. A lane moves to StoppingLaneLines
 * when another lane Id takes its lane number.
 */
using Telvorix.Models;
using Telvorix.OmniaLink.Models;

namespace Telvorix.OmniaLink.Services;

// De OmniaLink client ondersteunt op dit moment alleen het volledig lezen van de lijnenstatus.
// Om deze lezing werkbaar te maken wordt hier ook de laatst gemelde status van de lijnen en bevoorradingen bijgehouden
// Wanneer een status wijziging wordt gemeld moet ook deze interne status worden aangepast. 
public class TelvorixStateManager
{
    /// <summary>
    /// Public field handed by reference to StateChanged subscribers, so they see later changes made
    /// to this same object.
    /// </summary>
    public TelvorixState TelvorixState = new TelvorixState();

    public void Initialize(OmniaLinkStateUpdate state)
    {
        // ProductTemplates zijn wijzen aan een product die door middel van bevoorRadingen in de lijn kunnen lopen. Naast een Id hebben ze ook een Naam maar dat is niet uniek, wel het Id
        if (state.ProductList != null)
        {
            // A fresh list drops whatever an earlier snapshot held. A part missing from the
            // snapshot leaves the previous list untouched.
            TelvorixState.ProductTemplates = new List<ProductTemplate>();
            foreach (ProductTemplate productTemplate in state.ProductList.ProductTemplates)
            {
                TelvorixState.ProductTemplates.Add(productTemplate);
            }
        } 

        // SupplyTemplates zijn de verschillende bevoorradingen
        if (state.SupplyList != null)
        {
            TelvorixState.SupplyTemplates = new List<SupplyTemplate>();
            foreach (SupplyTemplate supplyTemplate in state.SupplyList.SupplyTemplates)
            {
                TelvorixState.SupplyTemplates.Add(supplyTemplate);
            }
        } 

        // In SupplyActual staan de bevoorRadingen die nu actief zijn in de lijn
        if (state.SupplyActual != null)
        {
            TelvorixState.SupplyLines = new List<Supply>();
            foreach (Supply supply in state.SupplyActual.Supplies)
            {
                TelvorixState.SupplyLines.Add(supply);
            }
        }

        // In LaneActual staan de lanes die nu in de lijn bezig zijn. En er worden ook bevoorradingen gemeld en geen producten.
        // Alleen lanes waarvan de bevoorrading in SupplyActual staat worden meegenomen
        if (state.LaneActual != null)
        {
            // Supply Ids are taken once, from the SupplyLines just loaded. A lane with a null
            // SupplyId is mapped to 0, so it is kept only if a supply has Id 0.
            var supplyIds = TelvorixState.SupplyLines.Select(s => s.Id).ToList();
            foreach (var laneLine in state.LaneActual.Lanes)
            {
                if (supplyIds.Contains(laneLine.SupplyId ?? 0))
                {
                    // A lane entry is identified by the triple of lane number, Id and SupplyId. A
                    // match is replaced at its own index, so list order is kept.
                    var laneState = TelvorixState.LaneLines.FirstOrDefault(l => l.LaneNumber == laneLine.LaneNumber && l.Id == laneLine.Id && l.SupplyId == laneLine.SupplyId);
                    if (laneState == null)
                    {
                        TelvorixState.LaneLines.Add(laneLine);
                    }
                    else
                    {
                        TelvorixState.LaneLines[TelvorixState.LaneLines.IndexOf(laneState)] = laneLine;
                    }

                    // Iterates a copy because entries are removed inside the loop, and removing
                    // from the live list during foreach would throw. Entries sharing the new Id
                    // get its SelectedLanes. An entry with another Id on the same lane number is
                    // moved to StoppingLaneLines. For example, lane 3 held by Id 10, then reported
                    // with Id 11, moves the Id 10 entry.
                    foreach (var lane in TelvorixState.LaneLines.ToList())
                    {
                        if (lane.Id == laneLine.Id)
                        {
                            if (lane.SelectedLanesStr != laneLine.SelectedLanesStr)
                            {
                                lane.SelectedLanes = laneLine.SelectedLanes;
                            }
                        }
                        else if (lane.LaneNumber == laneLine.LaneNumber)
                        {
                            TelvorixState.LaneLines.Remove(lane);
                            TelvorixState.StoppingLaneLines.Add(lane);
                        }
                    }
                }
            }
        }
        // History lanes are only removed, not moved to StoppingLaneLines, and only when their
        // supply is active.
        if (state.LaneHistory != null)
        {
            var supplyIds = TelvorixState.SupplyLines.Select(s => s.Id).ToList();
            foreach (var laneLine in state.LaneHistory.Lanes)
            {
                if (supplyIds.Contains(laneLine.SupplyId ?? 0))
                {
                    var lane = TelvorixState.LaneLines.FirstOrDefault(l => l.LaneNumber == laneLine.LaneNumber && l.Id == laneLine.Id && l.SupplyId == laneLine.SupplyId);
                    if (lane != null)
                    {
                        TelvorixState.LaneLines.Remove(lane);
                    }
                }
            }
        }
        
        // Only one record is applied: the latest StartTimeStop, with ties broken by the latest
        // StopTimeStop. For example, two records starting 08:00 and stopping 08:05 and 08:10 yield
        // the 08:10 one.
        if (state.StopDataList != null && state.StopDataList.StopDatas.Any())
        {
            var lastStartTimeStop = state.StopDataList.StopDatas.Max(sdt => sdt.StartTimeStop);
            var stopDatas = state.StopDataList.StopDatas.Where(sdt => sdt.StartTimeStop == lastStartTimeStop).ToList();

            StopData stopData;
            if (stopDatas.Count == 1)
            {
                stopData = stopDatas[0];
            }
            else
            {
                stopData = stopDatas.MaxBy(sdt => sdt.StopTimeStop);
            }

            // Goes through ProcessEvent, so ProcessStopData's type check applies, just as it does
            // for live updates.
            if (stopData.StopRegistrationType == "1")
            {
                ProcessEvent(stopData.StartTimeStop, stopData);
            }
            else if (stopData.StopRegistrationType == "2")
            {
                ProcessEvent(stopData.StopTimeStop, stopData);
            }
        }

        // Unlike live updates, which only add new Ids, the snapshot replaces the whole inkjet
        // list.
        if (state.InkjetTextList != null)
        {
            TelvorixState.InkjetTexts = new List<InkjetText>();
            foreach (InkjetText inkjetText in state.InkjetTextList)
            {
                TelvorixState.InkjetTexts.Add(inkjetText);
            }
        }
    }

    /// <summary>
    /// Dispatches on runtime type, and an unmatched type is silently ignored. Inkjet texts reach
    /// their handler only when the object is a List&lt;InkjetText&gt;.
    /// </summary>
    public void ProcessEvent(DateTime dateTime, object evt)
    {
        switch (evt)
        {
            case ProductList productList:
                ProcessProductList(productList, dateTime);
                break;
            case SupplyList supplyList:
                ProcessSupplyList(supplyList, dateTime);
                break;
            case LaneActual laneActual:
                ProcessLaneActual(laneActual, dateTime);
                break;
            case LaneHistory laneHistory:
                ProcessLaneHistory(laneHistory, dateTime);
                break;
            case SupplyActual supplyActual:
                ProcessSupplyActual(supplyActual, dateTime);
                break;
            case SupplyShiftActual supplyShiftActual:
                ProcessSupplyShiftActual(supplyShiftActual, dateTime);
                break;
            case SupplyHistory supplyHistory:
                ProcessSupplyHistory(supplyHistory, dateTime);
                break;
            case StopData stopData:
                ProcessStopData(stopData);
                break;
            case List<InkjetText> inkjetTextList:
                ProcessInkjetTextList(inkjetTextList, dateTime);
                break;
        }
    }

    /// <summary>
    /// Templates with an unknown Id are added and known ones replaced (a rename keeps the Id); none
    /// are removed.
    /// </summary>
    private void ProcessProductList(ProductList productList, DateTime eventDateTime)
    {
        var productTemplatesAdded = new List<string>();

        foreach (var productTemplate in productList.ProductTemplates)
        {
            // FindIndex gives -1 when no template has this Id. The add branch alone builds a
            // message, and that list is not returned.
            var existing = TelvorixState.ProductTemplates.FindIndex(pt => pt.Id == productTemplate.Id);
            if (existing >= 0)
            {
                TelvorixState.ProductTemplates[existing] = productTemplate;
            }
            else
            {
                TelvorixState.ProductTemplates.Add(productTemplate);
                string message = $"{eventDateTime} | ProductTemplate_Added: {productTemplate.Name} ({productTemplate.Id})";
                productTemplatesAdded.Add(message);
            }
        }
    }

    /// <summary>
    /// Supply templates are matched by Name, not Id. A template whose name already exists is left
    /// as it was, even if its other fields differ, and only new names are added.
    /// </summary>
    private void ProcessSupplyList(SupplyList supplyList, DateTime eventDateTime)
    {
        var supplyTemplatesAdded = new List<string>();

        foreach (var supplyTemplate in supplyList.SupplyTemplates)
        {
            var existing = TelvorixState.SupplyTemplates.FirstOrDefault(st => st.Name == supplyTemplate.Name);
            if (existing == null)
            {
                TelvorixState.SupplyTemplates.Add(supplyTemplate);
                string message = $"{eventDateTime} | SupplyTemplate_Added: {supplyTemplate.Name} ({supplyTemplate.TraceCode1})";
                supplyTemplatesAdded.Add(message);
            }
        }
    }

    /// <summary>
    /// Works like the lane part of Initialize but without the active-supply filter, so lanes of
    /// unknown supplies are also added.
    /// </summary>
    private void ProcessLaneActual(LaneActual laneActual, DateTime eventDateTime)
    {
        var laneLinesStarting = new List<string>();
        
        foreach (var laneLine in laneActual.Lanes)
        {
            var existing = TelvorixState.LaneLines.FirstOrDefault(l => l.LaneNumber == laneLine.LaneNumber && l.Id == laneLine.Id && l.SupplyId == laneLine.SupplyId);
            if (existing == null)
            {
                TelvorixState.LaneLines.Add(laneLine);
                string message = $"{laneLine.StartDateTime} | LaneLine_Starting: {laneLine.Id}/{laneLine.LaneNumber}/{laneLine.SupplyId} ({laneLine.SelectedLanesStr})";
                laneLinesStarting.Add(message);
            }
            else
            {
                if (laneLine.SelectedLanesStr != existing.SelectedLanesStr)
                {
                    string message = $"{laneLine.StartDateTime} | LaneLine_Changed: {laneLine.Id}/{laneLine.LaneNumber}/{laneLine.SupplyId} ({existing.SelectedLanesStr}) | SelectedLanes: {existing.SelectedLanesStr} - {laneLine.SelectedLanesStr}";
                    laneLinesStarting.Add(message);
                }

                TelvorixState.LaneLines[TelvorixState.LaneLines.IndexOf(existing)] = laneLine;
            }
            
            // Same sweep as in Initialize: syncs SelectedLanes across entries with this Id and
            // moves entries with another Id on this lane number to StoppingLaneLines.
            foreach (var lane in TelvorixState.LaneLines.ToList())
            {
                if (lane.Id == laneLine.Id)
                {
                    if (lane.SelectedLanesStr != laneLine.SelectedLanesStr)
                    {
                        lane.SelectedLanes = laneLine.SelectedLanes;
                    }
                }
                else if (lane.LaneNumber == laneLine.LaneNumber)
                {
                    TelvorixState.LaneLines.Remove(lane);
                    TelvorixState.StoppingLaneLines.Add(lane);
                }
            }
        }
    }
    private void ProcessLaneHistory(LaneHistory laneHistory, DateTime eventDateTime)
    {
        // Lanes with no matching triple are ignored. A removed lane is not added to
        // StoppingLaneLines.
        foreach (var laneLine in laneHistory.Lanes)
        {
            var lane = TelvorixState.LaneLines.FirstOrDefault(l => l.LaneNumber == laneLine.LaneNumber && l.Id == laneLine.Id && l.SupplyId == laneLine.SupplyId);

            if (lane != null)
            {
                TelvorixState.LaneLines.Remove(lane);
            }
            
        }
    }
    private void ProcessSupplyShiftActual(SupplyShiftActual supplyShiftActual, DateTime eventDateTime)
    {
        foreach (var supplyLine in supplyShiftActual.Supplies)
        {
            // Supplies are upserted by Id, and a replacement keeps the list position.
            var existing = TelvorixState.SupplyLines.FirstOrDefault(l => l.Id == supplyLine.Id);
            if (existing == null)
            {
                TelvorixState.SupplyLines.Add(supplyLine);
            }
            else
            {
                TelvorixState.SupplyLines[TelvorixState.SupplyLines.IndexOf(existing)] = supplyLine;
            }
            
            // Zoek actieve bevoordraad lijnen die met de nieuwe bevoorrading in aanraking komen.
            // Neem deze op in de StoppingSupplyLineIds, zodat hier wat mee kan worden gedaan.
            // Bijv. UI kan laten zien dat je deze lijn handmatig moet tegenhouden
            // Bijv. Track Trace systeem zou zelf ook kunnen besluiten om te stoppen
            foreach (var sl in TelvorixState.SupplyLines.ToList())
            {
                if (sl.Id != supplyLine.Id)
                {
                    if (supplyLine.Zones.Any(z => sl.Zones.Contains(z)))
                    {
                        TelvorixState.StoppingSupplyLineIds.Add(sl.Id);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Treats the message as the full set of active supplies. Listed supplies are upserted, and
    /// every other supply is removed along with its stopped or stopping flag and all its lanes.
    /// </summary>
    private void ProcessSupplyActual(SupplyActual supplyActual, DateTime eventDateTime)
    {
        foreach (var supplyLine in supplyActual.Supplies)
        {
            var existing = TelvorixState.SupplyLines.FirstOrDefault(l => l.Id == supplyLine.Id);
            if (existing == null)
            {
                TelvorixState.SupplyLines.Add(supplyLine);
            }
            else
            {
                TelvorixState.SupplyLines[TelvorixState.SupplyLines.IndexOf(existing)] = supplyLine;
            }
        }

        // Iterates a copy because SupplyLines is changed inside the loop.
        var supplyLines = TelvorixState.SupplyLines.ToList();
        foreach (var existingSupplyLine in supplyLines)
        {
            if (!supplyActual.Supplies.Any(sl => sl.Id == existingSupplyLine.Id))
            {
                TelvorixState.SupplyLines.Remove(existingSupplyLine);
                // The Stopped flag is checked first, and Stopping is cleared only when the Id is
                // not in the stopped set.
                if (TelvorixState.StoppedSupplyLineIds.Contains(existingSupplyLine.Id))
                {
                    TelvorixState.StoppedSupplyLineIds.Remove(existingSupplyLine.Id);
                }
                else if (TelvorixState.StoppingSupplyLineIds.Contains(existingSupplyLine.Id))
                {
                    TelvorixState.StoppingSupplyLineIds.Remove(existingSupplyLine.Id);
                }
                foreach (var lane in TelvorixState.LaneLines.ToList())
                {
                    if (lane.SupplyId == existingSupplyLine.Id)
                    {
                        TelvorixState.LaneLines.Remove(lane);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only Ids currently flagged as stopping move to stopped, and others are ignored. The supply
    /// stays in SupplyLines until a SupplyActual leaves it out.
    /// </summary>
    private void ProcessSupplyHistory(SupplyHistory supplyHistory, DateTime eventDateTime)
    {
        foreach (var supplyLine in supplyHistory.Supplies)
        {
            if (TelvorixState.StoppingSupplyLineIds.Contains(supplyLine.Id))
            {
                TelvorixState.StoppingSupplyLineIds.Remove(supplyLine.Id);
                TelvorixState.StoppedSupplyLineIds.Add(supplyLine.Id);
            }
        }
    }

    // Stopregistraties, StopRegistrationType: "1" = Start, "2" = Stop
    private void ProcessStopData(StopData stopData)
    {
        // Other kinds return early and keep the previous StopData.
        if (stopData.StopRegistrationType != "1" && stopData.StopRegistrationType != "2")
            return;
        
        // The last record processed wins, with no check that it is newer than the stored one.
        TelvorixState.StopData = stopData;
    }

    /// <summary>
    /// Only Ids not yet present are added. Existing texts are never updated or removed here.
    /// </summary>
    private void ProcessInkjetTextList(List<InkjetText> inkjetTextList, DateTime eventDateTime)
    {
        foreach (var inkjetText in inkjetTextList)
        {
            var existing = TelvorixState.InkjetTexts.FirstOrDefault(pt => pt.Id == inkjetText.Id);
            if (existing == null)
            {
                TelvorixState.InkjetTexts.Add(inkjetText);                
            }
        }
    }
}
