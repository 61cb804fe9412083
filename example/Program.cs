// Creates the schema, makes two regions through MasterRegionService and prints the list.
using AutoMapper;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Microsoft.EntityFrameworkCore;
using Repository.Common;
using Services.Common;
using Stubs;

// Options bind the context to PostgreSQL through Npgsql with the interceptor attached, and the
// using declaration disposes the context when the program ends.
var options = new DbContextOptionsBuilder<DriveQuoteDbContext>().UseNpgsql(DriveQuoteDbContext.ConnectionString).AddInterceptors(new ExecuteProcedureInterceptor()).Options;
using var context = new DriveQuoteDbContext(options);
// The schema must exist before the two inserts below run.
context.CreateSchema();

var mapper = new MapperConfiguration(cfg => cfg.AddProfile<MappingProfile>()).CreateMapper();
// The service works through a unit of work over this same context, so the final read sees both
// created regions.
var regions = new MasterRegionService(new UnitOfWork(context), mapper);
await regions.Create(new CreateMasterRegionVM { Name = "North" }, 1);
await regions.Create(new CreateMasterRegionVM { Name = "South" }, 1);

foreach (var region in await regions.GetAllData())
{
    Console.WriteLine($"{region.Id}\t{region.Name}\t{region.CreatedDate}");
}
