/*
 * Saves terminal templates together with the screens chosen for them. Add and update both take the
 * screen list off, save the template, sync the list against the template's stored screen rows, and
 * put the list back on the result.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalTemplateService : DBBaseEntityService<TerminalTemplate>, ITerminalTemplateService
    {
        private readonly ITerminalTemplateScreenRepository _terminalTemplateScreenRepository;

        public DBTerminalTemplateService(
            AppDbContext dbContext,
            ITerminalTemplateRepository terminalTemplateRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalTemplateRepository, entityEventStore)
        {
            // Created here on this service's context rather than injected.
            _terminalTemplateScreenRepository = new DBTerminalTemplateScreenRepository(dbContext);
        }

        public override Task<TerminalTemplate?> AddAsync(TerminalTemplate terminalTemplate) => SaveWithScreensAsync(terminalTemplate, base.AddAsync);

        public override Task<TerminalTemplate?> UpdateAsync(TerminalTemplate terminalTemplate) => SaveWithScreensAsync(terminalTemplate, base.UpdateAsync);

        /// <summary>
        /// The chosen screens travel on the template (TerminalTemplateDetailVM sets them before
        /// SaveAsync); they are stored after it. A template sent without its list keeps its screens.
        /// </summary>
        private async Task<TerminalTemplate?> SaveWithScreensAsync(TerminalTemplate terminalTemplate, Func<TerminalTemplate, Task<TerminalTemplate?>> save)
        {
            var screens = terminalTemplate.TerminalTemplateScreens;
            terminalTemplate.TerminalTemplateScreens = null;
            var saved = await save(terminalTemplate);
            if (saved?.Id == null || screens == null) return saved;

            await SyncChildrenAsync(_terminalTemplateScreenRepository, _dbContext.TerminalTemplateScreens.Where(s => s.TerminalTemplateId == saved.Id), screens, screen =>
            {
                screen.TerminalTemplateId = saved.Id;
                // Only TerminalScreen is cleared. Each item must already carry its
                // TerminalScreenId, because none is copied from the object.
                screen.TerminalScreen = null;
            });
            // The returned template carries the list as sent, with TerminalTemplateId set on every
            // item.
            saved.TerminalTemplateScreens = screens;
            return saved;
        }
    }
}
