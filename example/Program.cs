// The example host: does the Bakin editor's part in starting the plugin, and no more.
// Each argument is a common event: NAME, or NAME=TEMPLATE for one made from that template.
using System;
using System.Linq;
using Yukar.Common.Rom;
using Yukar.Tool;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // CatalogManager.getSelf() returns one static instance, so events added here go into the
        // same catalog that the stub list form and map editor read.
        var catalog = CatalogManager.getSelf().catalog;
        foreach (var arg in args)
        {
            // Splitting into at most two parts keeps any later '=' in the template name:
            // "Boss=A=B" gives event "Boss" with template "A=B", and an argument without '=' gives
            // a plain event.
            var parts = arg.Split(new[] { '=' }, 2);
            var ev = new Event { Name = parts[0] };
            if (parts.Length == 2)
            {
                // Templates are matched by name, so arguments naming the same template share one
                // guid, and only an unknown name registers a new TemplateInfo.
                var template = EventUtil.templates.Values.FirstOrDefault(x => x.name == parts[1]);
                if (template == null)
                {
                    template = new TemplateInfo { guid = Guid.NewGuid(), name = parts[1] };
                    EventUtil.templates.Add(template.guid, template);
                }
                ev.templateType = template.guid;
            }
            catalog.addItem(ev);
            // The stub list form builds its nodes from commonEvents and looks each guid up in the
            // catalog, so an event needs both entries to be listed.
            catalog.getGameSettings().commonEvents.Add(ev.guId);
        }
        Global.MapEdit = new Yukar.Tool.MapEditForm.MapEditForm();

        var plugin = new CommonEventEditorPlugin.PluginDef();
        var icon = plugin.GetIcon();
        Console.WriteLine($"Plugin: {plugin.GetName()} | description: \"{plugin.GetDescription()}\" | type: {plugin.GetPluginType()} | icon: {icon.Width}x{icon.Height}");

        var result = plugin.ShowDialog(null);
        Console.WriteLine("Dialog result: " + result);
        Console.WriteLine("Common events:");
        foreach (var guid in catalog.getGameSettings().commonEvents)
        {
            var ev = (Event)catalog.getItemFromGuid(guid);
            // A plain or converted event keeps Guid.Empty, which is not registered, so getTemplate
            // gives null and no template suffix prints.
            var template = EventUtil.getTemplate(ev.templateType);
            Console.WriteLine("  " + ev.Name + (template != null ? " (template: " + template.name + ")" : ""));
        }
        Console.WriteLine("Map editor's event list: " + string.Join(", ", Global.MapEdit.eventNames));
    }
}
