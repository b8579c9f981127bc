-- Part of the lua.exe stand-in: Lua 5.1's interactive prompt without readline. Runs the script it
-- is given, with the rest of its arguments, then reads and runs lines as lua -i does: "> " asks
-- for a statement, ">> " for more of an unfinished one, and "=expr" prints the expression. A
-- script that can't load or raises an error is reported, and the interpreter ends, as lua does.
local script = arg[1]
if script then
  arg = { [0] = script, select(2, unpack(arg)) }
  local chunk, err = loadfile(script)
  if chunk then chunk, err = xpcall(function() chunk(unpack(arg)) end, debug.traceback) end
  if not chunk then
    io.stderr:write("lua: ", tostring(err), "\n")
    os.exit(1)
  end
end
local pending
while true do
  io.write(pending and ">> " or "> ")
  io.flush()
  local line = io.read("*l")
  if not line then break end
  local code = pending and pending .. "\n" .. line or line:gsub("^=", "return ")
  local chunk, err = loadstring(code, "=stdin")
  if not chunk and err:find("<eof>", 1, true) then
    pending = code
  else
    pending = nil
    local results = chunk and { pcall(chunk) }
    if not chunk then
      io.stderr:write(err, "\n")
    elseif not results[1] then
      io.stderr:write(tostring(results[2]), "\n")
    elseif #results > 1 then
      print(select(2, unpack(results)))
    end
    io.stderr:flush()
  end
end
