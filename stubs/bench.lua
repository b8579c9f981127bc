-- Stand-in for the game toolkit's bench: loads each Lua file it is given into this Lua state, so
-- that the prompt that follows can call what they define.
for i = 1, select("#", ...) do
  local file = select(i, ...)
  local chunk, err = loadfile(file)
  if chunk then
    chunk()
    print("Loaded " .. file)
  else
    print(err)
  end
end
